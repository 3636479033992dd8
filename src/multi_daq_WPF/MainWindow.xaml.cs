/*
 * Shows measurement records in a WPF window. A data grid lists each measure, and a LiveCharts line
 * chart plots the sum trace and up to seven device traces of the selected measure. getDevices
 * receives the shared ReadedData and Device lists, fills the grid from them and calls display for
 * row 0, so rowNumber must already hold the measure count. display reads one row index across all
 * those lists, decides for each channel whether the device belongs to the measure, and rebuilds
 * the series, labels and axis formatter. The arrow buttons, grid double-clicks, legend toggles and
 * CSV exports all work from _rowId and from the series fields that display sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using LiveCharts;
using LiveCharts.Wpf;
using System.ComponentModel;
using System.Data;
using LiveCharts.Helpers;
using LiveCharts.Geared;
using System.Globalization;

namespace multi_daq
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml -multi_daq
    /// </summary>
    public partial class MainWindow : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Set by the constructor to the window being built, so constructing another window
        /// replaces it.
        /// </summary>
        public static MainWindow Instance;
        /// <summary>
        /// Culture-fixed format used by every Double.Parse here, with "." as the decimal point and
        /// "-" as the minus sign. A value such as "12.5" therefore parses the same on a machine
        /// whose culture uses a comma.
        /// </summary>
        private NumberFormatInfo format;
        /// <summary>
        /// Measure-level lists (id, date, comment, frequency, sum, unit, data), all indexed by row.
        /// getDevices replaces this instance with the loaded one.
        /// </summary>
        public ReadedData Measures_m = new ReadedData();
        /// <summary>
        /// One Device per channel, each holding per-row lists read at the same index as Measures_m.
        /// A row belongs to a channel when the device's _id at that index equals the measure's _id.
        /// </summary>
        public ReadedData.Device Device1 = new ReadedData.Device();
        public ReadedData.Device Device2 = new ReadedData.Device();
        public ReadedData.Device Device3 = new ReadedData.Device();
        public ReadedData.Device Device4 = new ReadedData.Device();
        public ReadedData.Device Device5 = new ReadedData.Device();
        public ReadedData.Device Device6 = new ReadedData.Device();
        public ReadedData.Device Device7 = new ReadedData.Device();

        /// <summary>
        /// Index of the measure currently shown. Navigation, the point exports and display all read
        /// it.
        /// </summary>
        public int _rowId = 0;
        /// <summary>
        /// Number of loaded measures. A value of 0 means nothing is loaded and stops the export and
        /// navigation handlers. It bounds the grid loop in getDevices, so it must be set before
        /// that call.
        /// </summary>
        public int rowNumber = 0;

        #region binding properties
        /// <summary>
        /// Same instance for the window's lifetime: display clears and refills it rather than
        /// replacing it.
        /// </summary>
        public SeriesCollection SeriesCollection { get; set; }
        /// <summary>
        /// Set by display when it plots the channel. The legend handlers test for null to tell
        /// whether the channel has been drawn yet. The value stays from an earlier row when later
        /// rows lack that channel.
        /// </summary>
        public LineSeries series1 { get; set; }
        public LineSeries series2 { get; set; }
        public LineSeries series3 { get; set; }
        public LineSeries series4 { get; set; }
        public LineSeries series5 { get; set; }
        public LineSeries series6 { get; set; }
        public LineSeries series7 { get; set; }
        public LineSeries seriesSum { get; set; }
        public string[] Labels { get; set; }
        /// <summary>
        /// Axis label formatter set by display. It turns a point index into seconds using the
        /// measure's frequency.
        /// </summary>
        public Func<double, string> Formatter { get; set; }
        /// <summary>
        /// Y-axis title, which display sets to the measure's unit.
        /// </summary>
        public string YTitle { get; set; }
        

        /// <summary>
        /// Per-row flags computed by display. A device flag is true when the device's id at the row
        /// equals the measure's id; SUM is true when the parsed sum is non-zero.
        /// </summary>
        bool CH1 = false;
        bool CH2 = false;
        bool CH3 = false;
        bool CH4 = false;
        bool CH5 = false;
        bool CH6 = false;
        bool CH7 = false;
        bool SUM = false;
        
        


        ZoomingOptions _zoomingMode;
        bool _hover;

        private CartesianChart cart;

 
        public ZoomingOptions ZoomingMode
        {
            get { return _zoomingMode; }
            set
            {
                _zoomingMode = value;
                // No name is passed and the parameter has no caller-name attribute, so
                // PropertyChanged is raised with a null name. WPF bindings treat a null name as
                // every property of the window having changed.
                OnPropertyChanged();
            }
        }

        public bool hover
        {
            get { return _hover; }
            set
            {
                _hover = value;
                // Same null-name notification as ZoomingMode. display resets this to false for
                // each new row.
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Legend toggle state per channel. display sets all of them to true whenever a row is
        /// shown, and each legend click flips one.
        /// </summary>
        bool CH1_visible = false;
        bool CH2_visible = false;
        bool CH3_visible = false;
        bool CH4_visible = false;
        bool CH5_visible = false;
        bool CH6_visible = false;
        bool CH7_visible = false;
        bool SUM_visible = false;


        /// <summary>
        /// The chart's original DataTooltip, stored by the constructor so TooltipHandle can put it
        /// back after tooltips have been switched off.
        /// </summary>
        object _tooltip;

        /// <summary>
        /// Channel 1 colour bytes from the last display, kept as a field because
        /// label_device1_Click rebuilds the stroke from them. The other channels keep their bytes
        /// in locals.
        /// </summary>
        byte[] bytesCh1;

        public object Tooltip { get; set; }

        #endregion


        #region tooltips & invisible gridwrap
        private string _fademessage;

        public string FadeMessage
        {
            get { return _fademessage; }
            // Raises the notification by explicit name, unlike the ZoomingMode and hover setters.
            set { _fademessage = value; OnPropertyChanged("FadeMessage"); }
        }

        public Visibility Invisible { get; private set; }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged only if a handler is attached. A null name means all properties
        /// changed.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName = null)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        public MainWindow()
        {
            // Must run first: named controls such as Chart, dataGrid and the legend borders exist
            // only after it.
            InitializeComponent();
            Instance = this;
            
            // Created here and afterwards only cleared and refilled, so bindings keep seeing the
            // same collection.
            SeriesCollection=new SeriesCollection();
            cart = new CartesianChart();


            format = new NumberFormatInfo();
            format.NegativeSign = "-";
            format.NumberGroupSeparator = " ";                      // " "  &nbsp
            format.NumberDecimalSeparator = ".";

            // Tooltips start off. The chart's default tooltip is set aside in _tooltip and removed
            // until the tooltip checkbox restores it.
            _tooltip = Chart.DataTooltip;
            Chart.DataTooltip = null;
        }

        /// <summary>
        /// Lets the user pick an XML file and passes its path to LoadfromXMl.Load. Cancelling the
        /// dialog does nothing.
        /// </summary>
        private void button_Click(object sender, RoutedEventArgs e)                     // load first measure
        {
            Microsoft.Win32.OpenFileDialog openFileDialog1 = new Microsoft.Win32.OpenFileDialog();
            openFileDialog1.Filter = "XML|*.xml";
            openFileDialog1.Title = "Select a measure xml File";
            if (openFileDialog1.ShowDialog() == true)
            {
                string filePath = openFileDialog1.FileName;
                LoadfromXMl load = new LoadfromXMl();
                load.Load(filePath);
            }
        }

        /// <summary>
        ///  export readed datas to csv
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonExp_Click(object sender, RoutedEventArgs e)                     
        {
            Microsoft.Win32.SaveFileDialog saveFileDialog= new Microsoft.Win32.SaveFileDialog();
            saveFileDialog.Filter = "csv file (*.csv)|*.csv";
            // exportData runs only when a file name was chosen; cancelling writes nothing.
            if (saveFileDialog.ShowDialog() == true)
            {
                exportData(saveFileDialog);
            }
        }



        /// <summary>
        /// Actual data export...
        /// </summary>
        /// <param name="saveFileDialog"></param>
            public void exportData(Microsoft.Win32.SaveFileDialog saveFileDialog)
        {
            string line;
            // Nine column headers. A measure line fills the first six columns and each device line
            // fills the last three, so every measure is followed by one line per matching device.
            string top = "Id,Date,Comment,Frequency,Sum,Unit,Devices,Max,Calibration Date" + "\r\n";
            // WriteAllText creates or overwrites the file. Every later line is appended, which
            // reopens the file each time.
            System.IO.File.WriteAllText(saveFileDialog.FileName, top, Encoding.UTF8);
            // One block per measure. The count comes from Measures_m._id, and every other list,
            // including each Device list, is read at the same index i.
            for (int i = 0; i < Measures_m._id.Count; i++)
            {
                         // Fields are joined with commas as they are, without quoting. The
                         // trailing comma adds one empty field after Unit.
                         line = Measures_m._id[i] + "," + Measures_m.date[i] + "," + Measures_m.comment[i] + "," + Measures_m.freq[i] + "," + Measures_m.sum[i] + "," + Measures_m.unit[i] + ",\r\n";
                                    System.IO.File.AppendAllText(saveFileDialog.FileName, line, Encoding.UTF8);

                // A device line is written only when the device's id at row i matches the
                // measure's id. Any exception, such as an index past the end of a shorter device
                // list, is caught and the device is skipped for this row.
                try
                {
                    if (Device1._id[i].Equals(Measures_m._id[i]))
                    {
                        // Six blank fields move device name, max and calibration date under the
                        // Devices, Max and Calibration Date headers.
                        line = " , , , , , ," + Device1.device[i] + "," + Device1.max[i] + "," + Device1.cal_date[i] + ",\r\n";
                        System.IO.File.AppendAllText(saveFileDialog.FileName, line, Encoding.UTF8);
                    }
                }
                catch
                {
                }
                try
                {
                    // Channels 2 to 7 repeat the same match-or-skip rule as channel 1.
                    if (Device2._id[i].Equals(Measures_m._id[i]))
                    {
                        line = " , , , , , ," + Device2.device[i] + "," + Device2.max[i] + "," + Device2.cal_date[i] + ",\r\n";
                        System.IO.File.AppendAllText(saveFileDialog.FileName, line, Encoding.UTF8);

                    }
                }
                catch
                {

                }
                try
                {
                    if (Device3._id[i].Equals(Measures_m._id[i]))
                    {
                        line = " , , , , , ," + Device3.device[i] + "," + Device3.max[i] + "," + Device3.cal_date[i] + ",\r\n";
                        System.IO.File.AppendAllText(saveFileDialog.FileName, line, Encoding.UTF8);

                    }
                }
                catch
                {

                }
                try
                {
                    if (Device4._id[i].Equals(Measures_m._id[i]))
                    {
                        line = " , , , , , ," + Device4.device[i] + "," + Device4.max[i] + "," + Device4.cal_date[i] + ",\r\n";
                        System.IO.File.AppendAllText(saveFileDialog.FileName, line, Encoding.UTF8);

                    }
                }
                catch
                {

                }
                try
                {
                    if (Device5._id[i].Equals(Measures_m._id[i]))
                    {
                        line = " , , , , , ," + Device5.device[i] + "," + Device5.max[i] + "," + Device5.cal_date[i] + ",\r\n";
                        System.IO.File.AppendAllText(saveFileDialog.FileName, line, Encoding.UTF8);

                    }
                }
                catch
                {

                }
                try
                {
                    if (Device6._id[i].Equals(Measures_m._id[i]))
                    {
                        line = " , , , , , ," + Device6.device[i] + "," + Device6.max[i] + "," + Device6.cal_date[i] + ",\r\n";
                        System.IO.File.AppendAllText(saveFileDialog.FileName, line, Encoding.UTF8);

                    }
                }
                catch
                {

                }
                try
                {
                    if (Device7._id[i].Equals(Measures_m._id[i]))
                    {
                        line = " , , , , , ," + Device7.device[i] + "," + Device7.max[i] + "," + Device7.cal_date[i] + ",\r\n";
                        System.IO.File.AppendAllText(saveFileDialog.FileName, line, Encoding.UTF8);

                    }
                }
                catch
                {

                }

            }
        }

        /// <summary>
        /// Export one one edata points of sum or of one device
        /// </summary>
        /// <param name="dev"> Specifiys wich device to export</param>
        private void exportDataPoints(ReadedData.Device dev)
        {
            // Stops early so _rowId is never used to index lists that hold nothing yet.
            if (rowNumber == 0) return;     //nothing loaded
            Microsoft.Win32.SaveFileDialog sfd = new Microsoft.Win32.SaveFileDialog();
            sfd.Filter = "csv file (*.csv)|*.csv";
            // Nothing is written if the dialog is cancelled.
            if (sfd.ShowDialog() == true)
            {
                string line;        // for saving one csv line
                string[] points;

                // Header block of key,value lines for the current row, _rowId, written before the
                // points.
                line = "Id," + Measures_m._id[_rowId] + "\r\n" + "Date," + Measures_m.date[_rowId] + "\r\n" +
                       "Comment," + Measures_m.comment[_rowId] + "\r\n" +"Unit," + Measures_m.unit[_rowId] + "\r\n" +"Frequency," + Measures_m.freq[_rowId] + "\r\n";
                // WriteAllText starts a fresh file; all later lines are appended to it.
                System.IO.File.WriteAllText(sfd.FileName, line, Encoding.UTF8);

                // A null dev selects the sum trace, which is stored in Measures_m.data; otherwise
                // the device's own data list is used. In both cases the stored text, such as
                // "[1.5,2,3]", has its brackets stripped and is split into "1.5", "2" and "3".
                if (dev == null)
                {
                   // sum
                    points = Measures_m.data[_rowId].Replace("[", "").Replace("]", "").Split(',');
                    line = "Sum," + "\r\n" + "\r\n";
                    System.IO.File.AppendAllText(sfd.FileName, line, Encoding.UTF8);
                }
                else
                {
                    //single device
                    points = dev.data[_rowId].Replace("[", "").Replace("]", "").Split(',');
                    // Device name and calibration date are written only for a single device; the
                    // sum has neither.
                    line = "Device," + dev.device[_rowId] + "\r\n";
                    System.IO.File.AppendAllText(sfd.FileName, line, Encoding.UTF8);
                    line = "Calibration date," + dev.cal_date[_rowId] + "\r\n" + "\r\n";
                    System.IO.File.AppendAllText(sfd.FileName, line, Encoding.UTF8);
                }
                // The values are copied as text exactly as stored. Only the time column is
                // computed.
                line = "Diagram datas," + "\r\n" +"sec, value" + "\r\n";
                System.IO.File.AppendAllText(sfd.FileName, line, Encoding.UTF8);
                // Parsed with the fixed format, so "1000" and "500.0" read the same on any
                // culture. A frequency of 0 makes the double divisions below yield Infinity or NaN
                // instead of throwing.
                double freq = double.Parse(Measures_m.freq[_rowId], format);
                // lastX is always taken from Device1 at this row, whichever trace is exported.
                // When Device1 has no entry for the row, the offset falls back to 0.
                int lastx = _rowId < Device1.lastX.Count ? int.Parse(Device1.lastX[_rowId]) : 0;      // 0 without a DEVICE1 table
                // With 5000 or more points, the time column is shifted by lastx - 5000 samples.
                // Example: lastx 12000 and freq 1000 give (0 + 7000) / 1000 = 7 s for j 0 and
                // 7.001 s for j 1.
                if (points.Length >= 5000)
                {
                    for (int j = 0; j < points.Length; j++)
                    {
                        // j + (lastx - 5000) is integer arithmetic; dividing by the double freq
                        // gives seconds. The concatenation formats that number with the current
                        // culture's decimal separator.
                        line = ((j + (lastx - 5000)) / freq) +"," + points[j] + "\r\n";
                        System.IO.File.AppendAllText(sfd.FileName, line, Encoding.UTF8);
                    }
                }
                else
                {
                    // Shorter traces start at time 0. With freq 500, j 250 is written as 0.5.
                    for (int j = 0; j < points.Length; j++)
                    {
                        line = j / freq + "," + points[j] + "\r\n";
                        System.IO.File.AppendAllText(sfd.FileName, line, Encoding.UTF8);
                    }

                }
                
            }
        }

        #region Export buttons eventhandlers
        private void buttonExpDataSum_Click(object sender, RoutedEventArgs e)
        {
            // Every point-export button goes through exportDataPoints; only the sum button passes
            // null.
            exportDataPoints(null );     // export sum data
        }

        private void buttonExpDataCh1_Click(object sender, RoutedEventArgs e)
        {
            exportDataPoints(Device1);                                         // export device1 data
        }

        private void buttonExpDataCh2_Click(object sender, RoutedEventArgs e)
        {
            exportDataPoints(Device2);                                         // export device2 data
        }

        private void buttonExpDataCh3_Click(object sender, RoutedEventArgs e)
        {
            exportDataPoints(Device3);                                         // export device3 data
        }

        private void buttonExpDataCh4_Click(object sender, RoutedEventArgs e)
        {
            exportDataPoints(Device4);                                         // export device4 data
        }

        private void buttonExpDataCh5_Click(object sender, RoutedEventArgs e)
        {
            exportDataPoints(Device5);                                         // export device5 data
        }

        private void buttonExpDataCh6_Click(object sender, RoutedEventArgs e)
        {
            exportDataPoints(Device6);                                         // export device6 data
        }

        private void buttonExpDataCh7_Click(object sender, RoutedEventArgs e)
        {
            exportDataPoints(Device7);                                         // export device7 data
        }
        #endregion

        #region Buttons for left & right button
        private void buttonR_Click(object sender, RoutedEventArgs e)             // select right button
        {
            // Does nothing before data is loaded, because rowNumber is still 0.
            if (rowNumber == 0) return;     //nothing loaded
            // Steps forward with wrap-around. With rowNumber 3, _rowId 2 becomes 3 and is reset to
            // 0.
            _rowId++;
            if (_rowId == rowNumber)
                _rowId = 0;
            display(_rowId);
        }

        private void buttonL_Click(object sender, RoutedEventArgs e)            //select left button
        {
            if (rowNumber == 0) return;     //nothing loaded
            // Steps back with wrap-around. From 0 it goes to -1 and is reset to rowNumber - 1.
            _rowId--;
            if (_rowId < 0)
                _rowId = rowNumber - 1;
            display(_rowId);
        }
        #endregion


        #region channel visible Buttons
        /// <summary>
        /// Toggles channel 1 by swapping its stroke between the saved colour and transparent.
        /// Channels 2 to 7 and the sum toggle the series Visibility instead. The legend background
        /// is gray while the channel is on.
        /// </summary>
        private void label_device1_Click(object sender, RoutedEventArgs e)          // device1 visibility handling
        {
            // series1 stays null until display has plotted channel 1 at least once.
            if (series1 == null) return;     //channel not shown yet
            CH1_visible = !CH1_visible;
            if (CH1_visible)
            {
                r1.Background = Brushes.Gray;
                // Rebuilds the brush from bytesCh1, which display stored for the last row it drew
                // with channel 1.
                series1.Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(this.bytesCh1[3], this.bytesCh1[2], this.bytesCh1[1], this.bytesCh1[0]));
            }
            else
            {
                r1.Background = Brushes.Transparent;
                series1.Stroke = System.Windows.Media.Brushes.Transparent;
            }
        }

        /// <summary>
        /// Hides channel 2 with Visibility.Hidden while keeping the series in SeriesCollection;
        /// clicking again shows it.
        /// </summary>
        private void label_device2_Click(object sender, RoutedEventArgs e)          // device2 visibility handling
        {
            if (series2 == null) return;     //channel not shown yet
            CH2_visible = !CH2_visible;
            if (CH2_visible)
            {
                r2.Background = Brushes.Gray;
                series2.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                r2.Background = Brushes.Transparent;
                series2.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        private void label_device3_Click(object sender, RoutedEventArgs e)          // device3 visibility handling
        {
            if (series3 == null) return;     //channel not shown yet
            CH3_visible = !CH3_visible;
            if (CH3_visible)
            {
                r3.Background = Brushes.Gray;
                series3.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                r3.Background = Brushes.Transparent;
                series3.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        private void label_device4_Click(object sender, RoutedEventArgs e)          // device4 visibility handling
        {
            if (series4 == null) return;     //channel not shown yet
            CH4_visible = !CH4_visible;
            if (CH4_visible)
            {
                r4.Background = Brushes.Gray;
                series4.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                r4.Background = Brushes.Transparent;
                series4.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        private void label_device5_Click(object sender, RoutedEventArgs e)          // device5 visibility handling
        {
            if (series5 == null) return;     //channel not shown yet
            CH5_visible = !CH5_visible;
            if (CH5_visible)
            {
                r5.Background = Brushes.Gray;
                series5.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                r5.Background = Brushes.Transparent;
                series5.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        private void label_device6_Click(object sender, RoutedEventArgs e)          // device6 visibility handling
        {
            if (series6 == null) return;     //channel not shown yet
            CH6_visible = !CH6_visible;
            if (CH6_visible)
            {
                r6.Background = Brushes.Gray;
                series6.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                r6.Background = Brushes.Transparent;
                series6.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        private void label_device7_Click(object sender, RoutedEventArgs e)          // device7 visibility handling
        {
            if (series7 == null) return;     //channel not shown yet
            CH7_visible = !CH7_visible;
            if (CH7_visible)
            {
                r7.Background = Brushes.Gray;
                series7.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                r7.Background = Brushes.Transparent;
                series7.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        /// <summary>
        /// The sum trace toggles the same way as channels 2 to 7.
        /// </summary>
        private void label_sum_Click(object sender, RoutedEventArgs e)          // sum visibility handling
        {
            if (seriesSum == null) return;     //channel not shown yet
            SUM_visible = !SUM_visible;
            if (SUM_visible)
            {
                sumR.Background = Brushes.Gray;
                seriesSum.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                sumR.Background = Brushes.Transparent;
                seriesSum.Visibility = System.Windows.Visibility.Hidden;
            }
        }
        #endregion


        #region checkbox events and handles 
        /// <summary> 
        /// Handles zooming feature.
        /// </summary>
        private void Zoom_Checked(object sender, RoutedEventArgs e)
        {
            // Checked and Unchecked both call ZoomHandle, which reads the checkbox state itself,
            // so one method serves both events.
            ZoomHandle(sender as System.Windows.Controls.CheckBox);
        }

        private void Zoom_Unchecked(object sender, RoutedEventArgs e)
        {
            ZoomHandle(sender as System.Windows.Controls.CheckBox);
        }

        /// <summary>
        /// Checked allows zooming on both axes. Unchecked limits zoom to X, the same mode display
        /// sets for every new row.
        /// </summary>
        private void ZoomHandle(System.Windows.Controls.CheckBox checkBox)
        {
            if (checkBox.IsChecked.Value)
            {
                ZoomingMode = ZoomingOptions.Xy;
            }
            else
            {
                ZoomingMode = ZoomingOptions.X;
            }
        }


        /// <summary>
        /// Handles tooltips.
        /// </summary>
        private void Tooltip_Checked(object sender, RoutedEventArgs e)
        {
            // Both events share TooltipHandle, which decides from IsChecked.
            TooltipHandle(sender as System.Windows.Controls.CheckBox);
        }

        private void Tooltip_Unchecked(object sender, RoutedEventArgs e)
        {
            TooltipHandle(sender as System.Windows.Controls.CheckBox);
        }

        /// <summary>
        /// On check, the saved tooltip goes back on the chart and is set to list every series at
        /// the hovered X. The cast requires the stored tooltip to be a DefaultTooltip.
        /// </summary>
        private void TooltipHandle(System.Windows.Controls.CheckBox checkBox)
        {
            if (checkBox.IsChecked.Value)
            {
                Chart.DataTooltip = _tooltip as System.Windows.Controls.UserControl;
                ((DefaultTooltip)Chart.DataTooltip).SelectionMode = TooltipSelectionMode.SharedXValues;
                
            }
            else
            {
                // Tooltips are switched off by removing the tooltip object; _tooltip keeps it for
                // the next check.
                Chart.DataTooltip = null;
            }
        }

        /// <summary>
        /// Handles hover selection.
        /// </summary>
        private void Hover_Checked(object sender, RoutedEventArgs e)
        {
            HoverHandle(sender as System.Windows.Controls.CheckBox);
        }

        private void Hover_Unchecked(object sender, RoutedEventArgs e)
        {
            HoverHandle(sender as System.Windows.Controls.CheckBox);
        }

        /// <summary>
        /// Copies the checkbox state into hover, which notifies bindings through its setter.
        /// </summary>
        private void HoverHandle(System.Windows.Controls.CheckBox checkBox)
        {
            hover = checkBox.IsChecked.Value;
        }
        #endregion

        /// <summary>
        /// Datagrid row selection, getting selected row
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void datagrid_row_doubleClicked(object sender,EventArgs e)
        {
            
            // SelectedIndex is -1 when nothing is selected, and rows at or past rowNumber have no
            // measure data. Both cases return without changing _rowId.
            if (dataGrid.SelectedIndex >= rowNumber || dataGrid.SelectedIndex<0)
            {
                return;
            } 
            // _rowId is set before display so the arrows and point exports continue from the
            // double-clicked row.
            _rowId = dataGrid.SelectedIndex;
            display(dataGrid.SelectedIndex);
             
        }

        /// <summary>
        /// Get all Devices from measure
        /// </summary>
        /// <param name="Measures"> The Actual measure (general informations)</param>
        /// <param name="Dev1">Device1 Informations</param>
        /// <param name="Dev2">Device2 Informations</param>
        /// <param name="Dev3">Device3 Informations</param>
        /// <param name="Dev4">Device4 Informations</param>
        /// <param name="Dev5">Device5 Informations</param>
        /// <param name="Dev6">Device6 Informations</param>
        /// <param name="Dev7">Device7 Informations</param>
        public void getDevices(ReadedData Measures, ReadedData.Device Dev1, ReadedData.Device Dev2, ReadedData.Device Dev3, ReadedData.Device Dev4, ReadedData.Device Dev5, ReadedData.Device Dev6, ReadedData.Device Dev7)           // get all devices from measure
        {
           
            // The passed objects replace the window's own, so later display and export calls read
            // the loaded data.
            Measures_m = Measures;
            Device1 = Dev1;
            Device2 = Dev2;
            Device3 = Dev3;
            Device4 = Dev4;
            Device5 = Dev5;
            Device6 = Dev6;
            Device7 = Dev7;

            List<gridList> dgrid = new List<gridList>();            // need to show datas on datagrid 

            // Builds one grid row per measure, collecting name, max and calibration date from
            // every device taking part in that row.
            for (int i = 0; i < rowNumber; i++)                         // fill datagrid
            {
                List<string> devices = new List<string>();              // will display all device in a device's (min) => 1
                List<string> maxes = new List<string>();
                List<string> cal_date = new List<string>();
                // Counts the devices added below for this row; the count is shown as the grid's
                // device number.
                int nmb = 0;
                // An empty device list is skipped for every row. A non-empty list is read at index
                // i, so it needs an entry for each measure, and an _id of "0" leaves the device
                // out of that row. Unlike display, this test does not compare the id with the
                // measure's id.
                if (Device1._id.Count != 0 && Device1._id[i] != "0")
                {
                    nmb++;
                    devices.Add(Device1.device[i]);
                    maxes.Add(Device1.max[i]);
                    cal_date.Add(Device1.cal_date[i]);
                }
                if (Device2._id.Count != 0 && Device2._id[i] != "0")
                {
                    nmb++;
                    devices.Add(Device2.device[i]);
                    maxes.Add(Device2.max[i]);
                    cal_date.Add(Device2.cal_date[i]);
                }
                if (Device3._id.Count != 0 && Device3._id[i] != "0")
                {
                    nmb++;
                    devices.Add(Device3.device[i]);
                    maxes.Add(Device3.max[i]);
                    cal_date.Add(Device3.cal_date[i]);
                }
                if (Device4._id.Count != 0 && Device4._id[i] != "0")
                {
                    nmb++;
                    devices.Add(Device4.device[i]);
                    maxes.Add(Device4.max[i]);
                    cal_date.Add(Device4.cal_date[i]);
                }
                if (Device5._id.Count != 0 && Device5._id[i] != "0")
                {
                    nmb++;
                    devices.Add(Device5.device[i]);
                    maxes.Add(Device5.max[i]);
                    cal_date.Add(Device5.cal_date[i]);
                }
                if (Device6._id.Count != 0 && Device6._id[i] != "0")
                {
                    nmb++;
                    devices.Add(Device6.device[i]);
                    maxes.Add(Device6.max[i]);
                    cal_date.Add(Device6.cal_date[i]);
                }
                if (Device7._id.Count != 0 && Device7._id[i] != "0")
                {
                    nmb++;
                    devices.Add(Device7.device[i]);
                    maxes.Add(Device7.max[i]);
                    cal_date.Add(Device7.cal_date[i]);
                }

                // row of datagrid
                dgrid.Add( new gridList()
                {
                    Id = Measures_m._id[i],
                    Date = Measures_m.date[i],
                    Comment = Measures_m.comment[i],
                    nmb_device = nmb,
                    Sum = Measures_m.sum[i],
                    Unit = Measures_m.unit[i],
                    Freq = Measures_m.freq[i] +" Hz",  
                    devices = devices,
                    maxes = maxes,
                    calib_date = cal_date
                }
                );

            }
            // Assigning a new list replaces the whole grid content.
            dataGrid.ItemsSource = dgrid;           // load selected measures to datagrid
            // Restarts at the first measure. display then indexes row 0, so the lists must hold at
            // least one measure.
            _rowId = 0;                             // start from first row
            display(_rowId);
        }

        /// <summary>
        /// Show selected data in diagram window
        /// </summary>
        /// <param name="rowid"> Global measure number</param>
        public void display(int rowid)              // display choosed measures
        {
            // Fills the header labels from the measure lists at rowid, which must be a valid index
            // into each of them.
            label_vunit.Content = Measures_m.unit[rowid];                    // display label a act measure unit                  
            labelid.Content = Measures_m._id[rowid];
            labeldate.Content = Measures_m.date[rowid];
            labelcomment.Content = Measures_m.comment[rowid];

            // The sum label is overwritten only when the sum text is not exactly "0.0". The SUM
            // branch below sets it again, and the else branch clears it.
            if (!Measures_m.sum[rowid].Equals("0.0"))
                label_vsum.Content = Measures_m.sum[rowid];

            // A channel is plotted when the device's id at rowid equals the measure's id. A
            // shorter list or a null entry throws; the exception is caught and turns the channel
            // off.
            try
            {
                CH1 = Device1._id[rowid].Equals(Measures_m._id[rowid]);
            }
            catch { CH1 = false; }
            try
            {
                CH2 = Device2._id[rowid].Equals(Measures_m._id[rowid]);
            }
            catch { CH2 = false; }
            try
            {
                CH3 = Device3._id[rowid].Equals(Measures_m._id[rowid]);
            }
            catch { CH3 = false; }
            try
            {
                CH4 = Device4._id[rowid].Equals(Measures_m._id[rowid]);
            }
            catch { CH4 = false; }
            try
            {
                CH5 = Device5._id[rowid].Equals(Measures_m._id[rowid]);
            }
            catch { CH5 = false; }
            try
            {
                CH6 = Device6._id[rowid].Equals(Measures_m._id[rowid]);
            }
            catch { CH6 = false; }
            try
            {
                CH7 = Device7._id[rowid].Equals(Measures_m._id[rowid]);
            }
            catch { CH7 = false; }

            // Numeric test, so "0", "0.0" and "0.00" all turn the sum off. A value that fails to
            // parse throws here, outside any catch.
            SUM = (Double.Parse(Measures_m.sum[rowid], format) != 0);       // sum on/off

            // Old series are removed first. The series fields keep their last objects until the
            // channel is drawn again.
            SeriesCollection.Clear();       // clear the diagrams if new data choosed
            // display on startup
            CH1_visible = true;
            // Each new row starts with every legend toggle on, X-only zoom and hover off, matching
            // the gray legend backgrounds set below.
            CH2_visible = true;
            CH3_visible = true;
            CH4_visible = true;
            CH5_visible = true;
            CH6_visible = true;
            CH7_visible = true;
            SUM_visible = true;
            ZoomingMode = ZoomingOptions.X;
            hover = false;

            if (CH1)
            {
                label_device1.Content = Device1.device[rowid];
                label_max1.Content = Device1.max[rowid];
                 // The stored colour is a decimal int. BitConverter returns its bytes lowest first
                 // on a little-endian machine, so index 3 is the top byte and is used as alpha.
                 // Example: -65536 (0xFFFF0000) gives bytes 00 00 FF FF, that is A 255, R 255, G
                 // 0, B 0, opaque red.
                 bytesCh1= BitConverter.GetBytes(int.Parse(Device1.color[rowid]));
                r1.BorderBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(bytesCh1[3], bytesCh1[2], bytesCh1[1], bytesCh1[0]));
                r1.Background = Brushes.Gray;
                buttonExpDataCh1.Visibility = Visibility.Visible;
                string[] points;                                                                    // Device1 datapoints
                // Brackets are stripped and the text is split on commas, so "[1.5,2,3]" becomes
                // 1.5, 2 and 3. An empty data string yields one empty item, which Double.Parse
                // rejects with an exception.
                points = Device1.data[rowid].Replace("[", "").Replace("]", "").Split(',');
                // Points are added in order, so each point's position becomes its X value;
                // Formatter depends on this.
                GearedValues<Double> values = new GearedValues<Double>();                   // geared datas
                for (int j = 0; j < points.Length; j++)
                {
                    values.Add(Double.Parse(points[j], format));
                } 

                // series1 is assigned in the same expression that adds it, so the legend handler
                // works on the object the chart holds.
                SeriesCollection.Add(
               series1 =  new LineSeries
                {
                    Title = "CH1",
                    Values = values,
                    LineSmoothness = 0,         // straight lines, 1 for curved
                    StrokeThickness = 1,
                    Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(bytesCh1[3], bytesCh1[2], bytesCh1[1], bytesCh1[0])),              //bytes sorrend: 3 =M,2=R,1=G,0=B
                      Fill = System.Windows.Media.Brushes.Transparent

                });



            }
            else
            {
                label_device1.Content = "";
                label_max1.Content = "";
                 // With no device for this row, the legend entry is blanked and the export button
                 // collapsed.
                 r1.BorderBrush = Brushes.Transparent;
                r1.Background = Brushes.Transparent;
                buttonExpDataCh1.Visibility = Visibility.Collapsed;

            }
            
            // Channels 2 to 7 follow the channel 1 steps, except that their colour bytes stay in
            // locals.
            if (CH2)
            {
                label_device2.Content = Device2.device[rowid];
                label_max2.Content = Device2.max[rowid];
                 byte[] bytesCh2 = BitConverter.GetBytes(int.Parse(Device2.color[rowid]));
               r2.BorderBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(bytesCh2[3], bytesCh2[2], bytesCh2[1], bytesCh2[0]));
                r2.Background = Brushes.Gray;
                buttonExpDataCh2.Visibility = Visibility.Visible;
                string[] points;
                points = Device2.data[rowid].Replace("[", "").Replace("]", "").Split(',');
                GearedValues<Double> values = new GearedValues<Double>();                   // geared datas
                for (int j = 0; j < points.Length; j++)
                {
                    values.Add(Double.Parse(points[j], format));
                } 
                SeriesCollection.Add(
               series2 = new LineSeries
               {
                   Title = "CH2",
                    Values = values,
                    LineSmoothness = 0,         // straight lines, 1 for curved
                    StrokeThickness = 1,
                                       Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(bytesCh2[3], bytesCh2[2], bytesCh2[1], bytesCh2[0])),              //bytes sorrend: 3 =M,2=R,1=G,0=B
                      Fill = System.Windows.Media.Brushes.Transparent

                });
            }
            else
            {
                label_device2.Content = "";
                label_max2.Content = "";
                r2.BorderBrush = Brushes.Transparent;
                r2.Background = Brushes.Transparent;
                buttonExpDataCh2.Visibility = Visibility.Collapsed;
            }

            if (CH3)
            {
                label_device3.Content = Device3.device[rowid];
                label_max3.Content = Device3.max[rowid];
                 byte[] bytesCh3 = BitConverter.GetBytes(int.Parse(Device3.color[rowid]));
                r3.BorderBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(bytesCh3[3], bytesCh3[2], bytesCh3[1], bytesCh3[0]));
                r3.Background = Brushes.Gray;
                buttonExpDataCh3.Visibility = Visibility.Visible;
                string[] points;
                points = Device3.data[rowid].Replace("[", "").Replace("]", "").Split(',');
                GearedValues<Double> values = new GearedValues<Double>();                   // geared datas
                for (int j = 0; j < points.Length; j++)
                {
                    values.Add(Double.Parse(points[j],format));
                } 
                SeriesCollection.Add(
               series3 = new LineSeries
               {
                   Title = "CH3",
                    Values = values,
                    LineSmoothness = 0,         // straight lines, 1 for curved
                    StrokeThickness = 1,
                                       Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(bytesCh3[3], bytesCh3[2], bytesCh3[1], bytesCh3[0])),              //bytes sorrend: 3 =M,2=R,1=G,0=B
                      Fill = System.Windows.Media.Brushes.Transparent

                });
            }
            else
            {
                label_device3.Content = "";
                label_max3.Content = "";
                 r3.BorderBrush = Brushes.Transparent;
                r3.Background = Brushes.Transparent;
                buttonExpDataCh3.Visibility = Visibility.Collapsed;

            }
            
            if (CH4)
            {
                label_device4.Content = Device4.device[rowid];
                label_max4.Content = Device4.max[rowid];
                 byte[] bytesCh4 = BitConverter.GetBytes(int.Parse(Device4.color[rowid]));
                r4.BorderBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(bytesCh4[3], bytesCh4[2], bytesCh4[1], bytesCh4[0]));
                r4.Background = Brushes.Gray;
                buttonExpDataCh4.Visibility = Visibility.Visible;
                string[] points;
                points = Device4.data[rowid].Replace("[", "").Replace("]", "").Split(',');
                GearedValues<Double> values = new GearedValues<Double>();                   // geared datas
                for (int j = 0; j < points.Length; j++)
                {
                    values.Add(Double.Parse(points[j], format));
                } 
                SeriesCollection.Add(
               series4 = new LineSeries
               {
                   Title = "CH4",
                    Values = values,
                    LineSmoothness = 0,         // straight lines, 1 for curved
                    StrokeThickness = 1,
                                       Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(bytesCh4[3], bytesCh4[2], bytesCh4[1], bytesCh4[0])),              //bytes sorrend: 3 =M,2=R,1=G,0=B
                      Fill = System.Windows.Media.Brushes.Transparent

                });
            }
            else
            {
                label_device4.Content = "";
                label_max4.Content = "";
                 r4.BorderBrush = Brushes.Transparent;
                r4.Background = Brushes.Transparent;
                buttonExpDataCh4.Visibility = Visibility.Collapsed;
            }

            if (CH5)
            {
                label_device5.Content = Device5.device[rowid];
                label_max5.Content = Device5.max[rowid];
                 byte[] bytesCh5 = BitConverter.GetBytes(int.Parse(Device5.color[rowid]));
                r5.BorderBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(bytesCh5[3], bytesCh5[2], bytesCh5[1], bytesCh5[0]));
                r5.Background = Brushes.Gray;
                buttonExpDataCh5.Visibility = Visibility.Visible;
                string[] points;
                points = Device5.data[rowid].Replace("[", "").Replace("]", "").Split(',');
                GearedValues<Double> values = new GearedValues<Double>();                   // geared datas
                for (int j = 0; j < points.Length; j++)
                {
                    values.Add(Double.Parse(points[j], format));
                }     
                SeriesCollection.Add(
               series5 = new LineSeries
               {
                   Title = "CH5",
                    Values = values,
                    LineSmoothness = 0,         // straight lines, 1 for curved
                    StrokeThickness = 1,
                                       Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(bytesCh5[3], bytesCh5[2], bytesCh5[1], bytesCh5[0])),              //bytes sorrend: 3 =M,2=R,1=G,0=B
                      Fill = System.Windows.Media.Brushes.Transparent

                });

            }
            else
            {
                label_device5.Content = "";
                label_max5.Content = "";
                 r5.BorderBrush = Brushes.Transparent;
                r5.Background = Brushes.Transparent;
                buttonExpDataCh5.Visibility = Visibility.Collapsed;
            }
            if (CH6)
            {
                label_device6.Content = Device6.device[rowid];
                label_max6.Content = Device6.max[rowid];
                 byte[] bytesCh6 = BitConverter.GetBytes(int.Parse(Device6.color[rowid]));
                r6.BorderBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(bytesCh6[3], bytesCh6[2], bytesCh6[1], bytesCh6[0]));
                r6.Background = Brushes.Gray;
                buttonExpDataCh6.Visibility = Visibility.Visible;
                string[] points;
                points = Device6.data[rowid].Replace("[", "").Replace("]", "").Split(',');
                GearedValues<Double> values = new GearedValues<Double>();                   // geared datas
                for (int j = 0; j < points.Length; j++)
                {
                    values.Add(Double.Parse(points[j], format));
                }
                
                SeriesCollection.Add(
               series6 = new LineSeries
               {
                   Title = "CH6",
                    Values = values,
                    LineSmoothness = 0,         // straight lines, 1 for curved
                    StrokeThickness = 1,
                                       Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(bytesCh6[3], bytesCh6[2], bytesCh6[1], bytesCh6[0])),              //bytes sorrend: 3 =M,2=R,1=G,0=B
                      Fill = System.Windows.Media.Brushes.Transparent

                });
            }
            else
            {
                label_device6.Content = "";
                label_max6.Content = "";
                 r6.BorderBrush = Brushes.Transparent;
                r6.Background = Brushes.Transparent;
                buttonExpDataCh6.Visibility = Visibility.Collapsed;
            }
            if (CH7)
            {
                label_device7.Content = Device7.device[rowid];
                label_max7.Content = Device7.max[rowid];
                 byte[] bytesCh7 = BitConverter.GetBytes(int.Parse(Device7.color[rowid]));
                r7.BorderBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(bytesCh7[3], bytesCh7[2], bytesCh7[1], bytesCh7[0]));
                r7.Background = Brushes.Gray;
                buttonExpDataCh7.Visibility = Visibility.Visible;
                string[] points;
                points = Device7.data[rowid].Replace("[", "").Replace("]", "").Split(',');
                GearedValues<Double> values = new GearedValues<Double>();                   // geared datas
                for (int j = 0; j < points.Length; j++)
                {
                    values.Add(Double.Parse(points[j], format));
                } 
                SeriesCollection.Add(
               series7 = new LineSeries
               {
                   Title = "CH7",
                    Values = values,
                    LineSmoothness = 0,         // straight lines, 1 for curved
                    StrokeThickness = 1,
                                       Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(bytesCh7[3], bytesCh7[2], bytesCh7[1], bytesCh7[0])),              //bytes sorrend: 3 =M,2=R,1=G,0=B
                      Fill = System.Windows.Media.Brushes.Transparent

                });

            }
            else
            {
                label_device7.Content = "";
                label_max7.Content = "";
                 r7.BorderBrush = Brushes.Transparent;
                r7.Background = Brushes.Transparent;
                buttonExpDataCh7.Visibility = Visibility.Collapsed;
            }
            // The sum trace is drawn in pink from Measures_m.data, the same list exportDataPoints
            // uses for a null device.
            if (SUM)
            {
                label_vsum.Content = Measures_m.sum[rowid];
                sumR.BorderBrush = Brushes.Pink;
                sumR.Background = Brushes.Gray;
                buttonExpDataSum.Visibility = Visibility.Visible;
                string[] points;
                points = Measures_m.data[rowid].Replace("[", "").Replace("]", "").Split(',');
                GearedValues<Double> values = new GearedValues<Double>();                   // geared datas
                for (int j = 0; j < points.Length; j++)
                {
                    values.Add(Double.Parse(points[j], format));
                } 
                // seriesSum is assigned inside the Add call, so label_sum_Click finds it once the
                // sum has been drawn.
                SeriesCollection.Add(
               seriesSum = new LineSeries
                {
                    Title = "Sum",               // good 4 tooltip sg
                    Values = values,
                    LineSmoothness = 0,         // straight lines, 1 for curved
                    StrokeThickness = 1,
                    Stroke = Brushes.Pink,
                    Fill = System.Windows.Media.Brushes.Transparent
                });



            }
            else
            {
                // Clears both the sum caption and its value when the sum is zero.
                label_sum.Content = "";
                label_vsum.Content = "";
                sumR.BorderBrush = Brushes.Transparent;
                sumR.Background = Brushes.Transparent;
                buttonExpDataSum.Visibility = Visibility.Collapsed;

            }
             

            YTitle = Measures_m.unit[rowid];
            // Time-axis offset taken from Device1, as in exportDataPoints, and 0 when Device1 has
            // no entry for this row.
            int lastx = rowid < Device1.lastX.Count ? int.Parse(Device1.lastX[rowid]) : 0;      // 0 without a DEVICE1 table
            double freq = double.Parse(Measures_m.freq[rowid], format);
            // Axis labels map point index to seconds. With lastx above 5000 they are shifted:
            // lastx 8000, freq 100 and index 10 give (10 + 3000) / 100 = 30.1; otherwise index 10
            // gives 0.1. The lambdas capture lastx and freq from this call. This test is on lastx,
            // while exportDataPoints tests the point count.
            if (lastx > 5000)
            {
                Formatter = value => ((value + (lastx -5000)) / freq).ToString();
            }
            else
             Formatter = value => (value / freq).ToString();


            // Null name, so bindings re-read every property and pick up the new Formatter, YTitle
            // and zoom settings.
            OnPropertyChanged();

            // Points the XAML bindings at this window's properties; it is reassigned on every
            // call.
            DataContext = this;

        }

        /// <summary>
        /// Kept empty, so a selection change alone does not alter the chart.
        /// </summary>
        private void dataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }


    }
}
