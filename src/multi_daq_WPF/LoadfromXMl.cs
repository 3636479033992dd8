/*
 * Loads an exported measurement database from XML into column-oriented lists. The MEASURES_multi
 * table goes into one ReadedData, and each of the tables DEVICE1 to DEVICE7 goes into its own
 * ReadedData.Device. All of them are then passed to MainWindow.Instance.getDevices. List positions
 * line up across containers: index k of every device list belongs to the measurement at index k of
 * Measures_multi. A measurement with no row in a device table gets a row of "0" strings. This
 * alignment works only when MEASURES_multi appears before the DEVICE tables in the file, because
 * that table sets MainWindow.Instance.rowNumber and fills the _id list that the device loops
 * compare against.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using System.Windows;

namespace multi_daq
{
    public class LoadfromXMl
    {
        /// <summary>
        /// One entry per MEASURES_multi row in each list, in file order; Load only appends, so a
        /// second Load on the same instance accumulates rows.
        /// </summary>
        public ReadedData Measures_multi = new ReadedData();
        /// <summary>
        /// Device1 to Device7 become index-aligned with Measures_multi once their tables are
        /// merged; a device whose table is absent keeps empty lists.
        /// </summary>
        public ReadedData.Device Device1 = new ReadedData.Device();
        public ReadedData.Device Device2 = new ReadedData.Device();
        public ReadedData.Device Device3 = new ReadedData.Device();
        public ReadedData.Device Device4 = new ReadedData.Device();
        public ReadedData.Device Device5 = new ReadedData.Device();
        public ReadedData.Device Device6 = new ReadedData.Device();
        public ReadedData.Device Device7 = new ReadedData.Device();

        /// <summary>
        /// Refers to the most recently constructed loader; every constructor call overwrites it.
        /// </summary>
        public static LoadfromXMl Instance;

        public LoadfromXMl()
        {
            Instance = this;                                    // singleton-like pattern
        }

        /// <summary>
        /// Reads the file through Xml2CSharp.Serializer, fills the containers table by table in
        /// document order, then hands them to the main window.
        /// </summary>
        public void Load(string path)
        {
            Xml2CSharp.Exportdatabase exp_database =
                Xml2CSharp.Serializer.Deserialize(path);

            // On failure the method shows a message and returns before getDevices, so the window
            // receives nothing from this call.
            if (exp_database == null || exp_database.Table == null ||
                !exp_database.Table.Any())
            {
                MessageBox.Show("Import xml failed. Wrong structure.", "Import");
                return;
            }

            foreach (Xml2CSharp.Table xTable in exp_database.Table)
            {
                // Table names are compared exactly and case-sensitively.
                if (xTable.Name.Equals("MEASURES_multi"))
                {
                    // Every row must contain each of the named columns below; First throws
                    // InvalidOperationException if one is missing.
                    foreach (Xml2CSharp.Row xRow in xTable.Row)
                    {
                        Measures_multi._id.Add(xRow.Col.First(x => x.Name == "_id").Text);
                        Measures_multi.date.Add(xRow.Col.First(x => x.Name == "date").Text);
                        // Only the comment column is normalised from null to "", so the other
                        // lists can still hold null texts.
                        if (xRow.Col.First(x => x.Name == "comment").Text == null)
                        {
                            Measures_multi.comment.Add("");
                        }
                        else
                        {
                            Measures_multi.comment.Add(xRow.Col.First(x => x.Name == "comment").Text);
                        }
                        Measures_multi.freq.Add(xRow.Col.First(x => x.Name == "freq").Text);
                        Measures_multi.unit.Add(xRow.Col.First(x => x.Name == "unit").Text);
                        Measures_multi.trigger.Add(xRow.Col.First(x => x.Name == "trigger").Text);
                        Measures_multi.sum.Add(xRow.Col.First(x => x.Name == "sum").Text);
                        Measures_multi.data_numberSum.Add(xRow.Col.First(x => x.Name == "data_numberSum").Text);
                        Measures_multi.data.Add(xRow.Col.First(x => x.Name == "data").Text);
                        // Set on every row to the same value; if the table has no rows, rowNumber
                        // keeps its previous value.
                        MainWindow.Instance.rowNumber = xTable.Row.Count;
                    }
                }

                // Walks the measurements with j and the device rows with i. A device row is
                // consumed only when its _id equals the current measurement's _id; otherwise a
                // placeholder row is added and the same device row waits for the next measurement.
                // Example: measurement ids [1,2,3] and device ids [1,3] give device _id list
                // [1,"0",3]. Device rows must follow the measurement order; a device row that
                // matches none of the remaining ids is never consumed, so every later measurement
                // gets placeholders.
                if (xTable.Name.Equals("DEVICE1"))
                {
                    int j = 0;                 // iterating ze IDs
                    int i = 0;                 // pocitadlo, kolikrat je v tabulce jedno ID
                    while (j < MainWindow.Instance.rowNumber)
                    {
                        // The bounds check comes first so the short-circuit stops Row[i] from
                        // being read once the device rows run out.
                        if (i >= xTable.Row.Count || !xTable.Row[i].Col.First(x => x.Name == "_id").Text.Equals(Measures_multi._id[j]))
                        {
                            Device1.loadwithZero(xTable);
                            // Cancels the i++ below so the unmatched device row is compared again
                            // with the next measurement.
                            i--;
                        }
                        else
                        {
                            Device1.CopyFrom(xTable, i);
                        }
                        j++;
                        i++;
                    }
                }

                // Same merge as for DEVICE1, filling Device2.
                if (xTable.Name.Equals("DEVICE2"))
                {
                    int j = 0;                 // iterating ze IDs
                    int i = 0;                 // pocitadlo, kolikrat je v tabulce jedno ID
                    while (j < MainWindow.Instance.rowNumber)
                    {
                        if (i >= xTable.Row.Count || !xTable.Row[i].Col.First(x => x.Name == "_id").Text.Equals(Measures_multi._id[j]))
                        {
                            Device2.loadwithZero(xTable);
                            i--;
                        }
                        else
                        {
                            Device2.CopyFrom(xTable, i);
                        }
                        j++;
                        i++;
                    }
                }

                // Same merge, filling Device3.
                if (xTable.Name.Equals("DEVICE3"))
                {
                    int j = 0;                 // iterating ze IDs
                    int i = 0;                 // pocitadlo, kolikrat je v tabulce jedno ID
                    while (j < MainWindow.Instance.rowNumber)
                    {
                        if (i >= xTable.Row.Count || !xTable.Row[i].Col.First(x => x.Name == "_id").Text.Equals(Measures_multi._id[j]))
                        {
                            Device3.loadwithZero(xTable);
                            i--;
                        }
                        else
                        {
                            Device3.CopyFrom(xTable, i);
                        }
                        j++;
                        i++;
                    }
                }

                // Same merge, filling Device4.
                if (xTable.Name.Equals("DEVICE4"))
                {
                    int j = 0;                 // iterating ze IDs
                    int i = 0;                 // pocitadlo, kolikrat je v tabulce jedno ID
                    while (j < MainWindow.Instance.rowNumber)
                    {
                        if (i >= xTable.Row.Count || !xTable.Row[i].Col.First(x => x.Name == "_id").Text.Equals(Measures_multi._id[j]))
                        {
                            Device4.loadwithZero(xTable);
                            i--;
                        }
                        else
                        {
                            Device4.CopyFrom(xTable, i);
                        }
                        j++;
                        i++;
                    }
                }

                // Same merge, filling Device5.
                if (xTable.Name.Equals("DEVICE5"))
                {
                    int j = 0;                 // iterating ze IDs
                    int i = 0;                 // pocitadlo, kolikrat je v tabulce jedno ID
                    while (j < MainWindow.Instance.rowNumber)
                    {
                        if (i >= xTable.Row.Count || !xTable.Row[i].Col.First(x => x.Name == "_id").Text.Equals(Measures_multi._id[j]))
                        {
                            Device5.loadwithZero(xTable);
                            i--;
                        }
                        else
                        {
                            Device5.CopyFrom(xTable, i);
                        }
                        j++;
                        i++;
                    }
                }

                // Same merge, filling Device6.
                if (xTable.Name.Equals("DEVICE6"))
                {
                    int j = 0;                 // iterating ze IDs
                    int i = 0;                 // pocitadlo, kolikrat je v tabulce jedno ID
                    while (j < MainWindow.Instance.rowNumber)
                    {
                        if (i >= xTable.Row.Count || !xTable.Row[i].Col.First(x => x.Name == "_id").Text.Equals(Measures_multi._id[j]))
                        {
                            Device6.loadwithZero(xTable);
                            i--;
                        }
                        else
                        {
                            Device6.CopyFrom(xTable, i);
                        }
                        j++;
                        i++;
                    }
                }

                // Same merge, filling Device7.
                if (xTable.Name.Equals("DEVICE7"))
                {
                    int j = 0;                 // iterating ze IDs
                    int i = 0;                 // pocitadlo, kolikrat je v tabulce jedno ID
                    while (j < MainWindow.Instance.rowNumber)
                    {
                        if (i >= xTable.Row.Count || !xTable.Row[i].Col.First(x => x.Name == "_id").Text.Equals(Measures_multi._id[j]))
                        {
                            Device7.loadwithZero(xTable);
                            i--;
                        }
                        else
                        {
                            Device7.CopyFrom(xTable, i);
                        }
                        j++;
                        i++;
                    }
                }
            }

            // All eight containers are passed together, whether or not their tables were present
            // in the file.
            MainWindow.Instance.getDevices(Measures_multi, Device1, Device2, Device3, Device4,
                Device5, Device6, Device7);
        }
    }

    /// <summary>
    /// Both extensions append exactly one value to each of a Device's ten lists, so the lists keep
    /// equal lengths whichever branch the merge takes.
    /// </summary>
    public static class CopyExtensions
    {
        /// <summary>
        /// Copies the texts of row i into the device's lists; i must be a valid row index, and each
        /// named column must exist or First throws.
        /// </summary>
        public static void CopyFrom(this ReadedData.Device device, Xml2CSharp.Table table, int i)
        {
            if (table == null) return;     //there is no table

            device._id.Add(table.Row[i].Col.First(x => x.Name == "_id").Text);
            device.device.Add(table.Row[i].Col.First(x => x.Name == "device").Text);
            device.cal_date.Add(table.Row[i].Col.First(x => x.Name == "cal_date").Text);
            device.data_number.Add(table.Row[i].Col.First(x => x.Name == "data_number").Text);
            device.max.Add(table.Row[i].Col.First(x => x.Name == "max").Text);
            device.natR.Add(table.Row[i].Col.First(x => x.Name == "natR").Text);
            device.dispConv.Add(table.Row[i].Col.First(x => x.Name == "dispConv").Text);
            device.data.Add(table.Row[i].Col.First(x => x.Name == "data").Text);
            device.lastX.Add(table.Row[i].Col.First(x => x.Name == "lastX").Text);
            device.color.Add(table.Row[i].Col.First(x => x.Name == "color").Text);
        }

        /// <summary>
        /// Appends the string "0" to every column, including _id and color, so consumers see "0"
        /// rather than an empty value for a measurement without device data.
        /// </summary>
        public static void loadwithZero(this ReadedData.Device device, Xml2CSharp.Table table) { 
            if (table == null) return;     //there is no table
            
            device._id.Add("0");
            device.device.Add("0");
            device.cal_date.Add("0");
            device.data_number.Add("0");
            device.max.Add("0");
            device.natR.Add("0");
            device.dispConv.Add("0");
            device.data.Add("0");
            device.lastX.Add("0");
            device.color.Add("0");
            
        }
    }

    /// <summary>
    /// Column-oriented store for the MEASURES_multi table: one list of raw strings per column,
    /// where a row is the same index across all lists.
    /// </summary>
    public class ReadedData
    {
        public List<string> _id, date, comment, freq, unit, trigger, sum;
        public List<string> data_numberSum, data;

        public ReadedData()
        {
            _id = new List<string>();
            date = new List<string>();
            comment = new List<string>();
            freq = new List<string>();
            unit = new List<string>();
            trigger = new List<string>();

            sum = new List<string>();
            data_numberSum = new List<string>();
            data = new List<string>();
        }

        /// <summary>
        /// Same column-oriented layout for one DEVICE table, with one list per device column.
        /// </summary>
        public class Device
        {
            public List<string> _id, device, cal_date, data_number, max, natR, dispConv, data, lastX, color;

            public Device()
            {
                _id = new List<string>();
                device = new List<string>();
                cal_date = new List<string>();
                data_number = new List<string>();
                max = new List<string>();
                natR = new List<string>();
                dispConv = new List<string>();
                data = new List<string>();
                lastX = new List<string>();
                color = new List<string>();
            }
        }
    }
}
