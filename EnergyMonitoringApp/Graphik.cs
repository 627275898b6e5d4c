/*
 * Displays up to three energy profiles (blue, red, green slots) as step curves on a ZedGraph date
 * chart, with buttons to zoom, pan and snap the time axis to a day, month or year, and a cursor
 * box that shows the value under the mouse. The model calls modelUpdated from any thread, which
 * marshals to updateView on the UI thread; updateView rebuilds every curve and records how many
 * curves each slot produced in lineItemCounts. The mouse readout and graphVisible both depend on
 * that count to find a slot's curves in the pane's flat CurveList. CreateGraph must run before any
 * other chart method, because it is the only place myPane is assigned.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;


using System.Windows.Forms;
using ZedGraph;
using Label = System.Windows.Forms.Label;
using CommonClasses;
using HEMModel;
using System.Drawing.Drawing2D;
using HEMController;
namespace EnergyMonitoringApp
{
	public class Graphik : UserControl, IModelToView
	{
		/// <summary>
		/// Point lists filled by auffrischen from list1..3 and zeitstempel1..3, one per series;
		/// they are not the lists updateView puts on the chart.
		/// </summary>
		private PointPairList pList1;
		private PointPairList pList2;
		private PointPairList pList3;
        private List<double> list1 = new List<double>();
        private List<double> list2 = new List<double>();
        private List<double> list3 = new List<double>();
		private List<long> zeitstempel1 = new List<long>();
		private List<long> zeitstempel2 = new List<long>();
		private List<long> zeitstempel3 = new List<long>();
		private GraphPane myPane;
		
		private string nameKurve1 = "";
        /// <summary>
        /// Unit of the selected profile per slot (0 blue, 1 red, 2 green); a slot's entry is set
        /// only when that slot has data, and only then does it get curves whose values the cursor
        /// readout labels with this unit.
        /// </summary>
        private UnitDlms[] units = new UnitDlms[3];
        /// <summary>
        /// Number of curves updateView added per slot, in slot order; a profile split into parts
        /// yields one curve per part, so CurveList positions are found by summing these counts.
        /// </summary>
        private int[] lineItemCounts = new int[3];
		private string nameKurve2 = "";
		private string nameKurve3 = "";
		
		/// <summary>
		/// Calendar snap mode reused by the pan buttons: 1 year, 2 month, 3 week, 4 day; 0 means
		/// free zoom with no snapping.
		/// </summary>
		private int actualView;
		/// <summary>
		/// Per-slot visibility kept across updates, so curves rebuilt by updateView keep the state
		/// last set by graphVisible.
		/// </summary>
		private bool[] lineItemVisible = new bool[3];
		public ModelUpdatedDelegate modelUpdatedDelegate;

		private IContainer components;
		private ZedGraphControl zg1;
		private Button alles;
		private Button plus;
		private Button minus;
		private Button tag;
		private Button monat;
		private Button rechts;
		private Button links;
		private Label label1;
		private Button jahr;
		private Label minDate;
		private GroupBox groupBox1;
		private Label label2;
		private Label label4;
		private Label label3;
		private Label label6;
		private Label label5;

		public delegate void ModelUpdatedDelegate(ProfileData profileData);
		/// <summary>
		/// Localizes every button and label text, subscribes updateView to the delegate that
		/// modelUpdated invokes, registers with the model for profile updates, and starts with all
		/// three slots visible.
		/// </summary>
		public Graphik()
		{
			int i;
            
			InitializeComponent();
			alles.Text = Language.getString("graphButtonAll");
			plus.Text = Language.getString("graphButtonPlus");
			minus.Text = Language.getString("graphButtonMinus");
			tag.Text = Language.getString("graphButtonDay");
			monat.Text = Language.getString("graphButtonMonth");
			rechts.Text = Language.getString("graphButtonRight");
			links.Text = Language.getString("graphButtonLeft");
			jahr.Text = Language.getString("graphButtonYear");
			label1.Text = Language.getString("graphCursorDateLabel");
			label2.Text = Language.getString("graphCursorPowerLabel");
			groupBox1.Text = Language.getString("graphCursorGroupHead");
			modelUpdatedDelegate += new ModelUpdatedDelegate(this.updateView);
			Program.getModel().registerProfileView(this);
            for (i = 0; i < lineItemVisible.Length; i++)
            {
                lineItemVisible[i] = true;
            }
		}

		/// <summary>
		/// Invoke runs updateView on the control's UI thread and blocks the calling thread until it
		/// finishes, so model threads never touch the chart directly.
		/// </summary>
		public void modelUpdated(ProfileData profileData)
		{
			this.Invoke(modelUpdatedDelegate, new object[] { profileData });
		}

		/// <summary>
		/// Rebuilds the chart from scratch: for each slot with at least one profile, takes the
		/// selected profile and turns each of its parts into its own curve, then autoscales to the
		/// new data.
		/// </summary>
		public void updateView(ProfileData profileData)
		{
			myPane.CurveList.Clear();
            Color[] curveColor = new Color[] { Color.Blue, Color.Red, Color.Green };
            // Counts and units are reset before the loop, so a slot that is now empty ends with a
            // count of 0 and is skipped by the mouse readout and graphVisible.
            units = new UnitDlms[3];
            lineItemCounts = new int[3];
            for (int index = 0; index < curveColor.Length; index++)
            {
                if (profileData.ProfileSlots[index] == null || profileData.ProfileSlots[index].Profiles.Count == 0)
                {
                    continue;
                }
				Profile profile = profileData.ProfileSlots[index].Profiles[profileData.ProfileSlots[index].SelectedProfile];
                units[index] = profile.Unit;
			    int firstPartIndex = 0;
                int partIndicesIndex = 0;
				for (int i = 0; i < profile.Timestamps.Count; i++)
				{
                    // PartIndices holds the last index of each part, and the final timestamp
                    // closes the last part. Example: 10 timestamps with PartIndices [3] give one
                    // curve over 0..3 and one over 4..9, so no line joins the two parts.
                    if (profile.PartIndices.Count > partIndicesIndex && profile.PartIndices[partIndicesIndex] == i || i + 1 == profile.Timestamps.Count)
                    {
                        List<double> myValues = profile.Values.GetRange(firstPartIndex, i - firstPartIndex +1);
						List<long> myTimestamps = profile.Timestamps.GetRange(firstPartIndex, i - firstPartIndex+1);
                    
                        // Timestamps are seconds since 1970 in UTC; ToLocalTime treats the
                        // unspecified-kind DateTime as UTC, so each value is shifted into local
                        // seconds. Example: 0 in a UTC+1 zone becomes 3600. Only the range copy is
                        // changed, not the profile's own list.
                        for (int j = 0; j < myTimestamps.Count; j++)
                        {
                            DateTime convertedTime;
                            DateTime utcTime = new DateTime(1970, 1, 1);
                            utcTime = utcTime.AddSeconds(myTimestamps[j]);
                            convertedTime = utcTime.ToLocalTime();
                            myTimestamps[j] = (long)(convertedTime - new DateTime(1970, 1, 1)).TotalSeconds;
                        }
                        
                        PointPairList pList = generatePointPairList(myValues, myTimestamps);
					
                        LineItem curve = myPane.AddCurve("", pList, curveColor[index], SymbolType.None);
                        lineItemCounts[index]++;
                        curve.IsVisible = lineItemVisible[index];
                        curve.Line.Width = 1;
                        // With a rearward step, the stretch between two points is drawn at the
                        // later point's value, which the cursor readout in zg1_MouseMove matches.
                        curve.Line.StepType = StepType.RearwardStep;
                        curve.Symbol.IsVisible = true;
                        firstPartIndex = i + 1;
                        partIndicesIndex++;
                    }
				}
			}
			autoScale();
		}

        /// <summary>
        /// Loops over all values and adds them to a pointpairlist. To X the timestamp is put, to Y the value
        /// </summary>
        /// <param name="values">values to be displayed</param>
        /// <param name="timestamps">corresponding timestamps for the values</param>
        /// <returns>PointPairList for the given values and timestamps</returns>
		public static PointPairList generatePointPairList(List<double> values, List<long> timestamps) {
			PointPairList pList = new PointPairList();
			for (int i = 0; i < values.Count; i++) {
				XDate xDateHelp = new XDate(1970, 1, 1);
				xDateHelp.AddSeconds(timestamps[i]);
				pList.Add(xDateHelp, values[i]);
			}
			return pList;
		}

		/// <summary>
		/// Sets titles, grids, a date-typed X axis and the chart fill, and stores the pane in
		/// myPane. The X range starts fixed at now through now plus one day, while Y scales
		/// automatically.
		/// </summary>
		public void CreateGraph(ZedGraphControl zgc)
		{
			myPane = zgc.GraphPane;
			myPane.Title.Text = Language.getString("graphHeadlineStart");
			myPane.XAxis.Title.Text = Language.getString("graphXAxisTitle");
			myPane.YAxis.Title.Text = Language.getString("graphYAxisTitle");
			//set show/hide of vertical gridlines
			myPane.XAxis.MajorGrid.IsVisible = true;
			//set show/hide of horizontal gridlines
			myPane.YAxis.MajorGrid.IsVisible = true;
			//set line style for vertical gridlines
			myPane.XAxis.MajorGrid.Color = Color.LightGray;
			//set line style for horizontal gridlines
			myPane.YAxis.MajorGrid.Color = Color.LightGray;
			//set position of legend
			myPane.Legend.Position = LegendPos.Bottom;

			//set scaling for X-Axis to Datetime
			myPane.XAxis.Type = AxisType.Date;
			//set Chartcolor to gradient with white and light yellow
			myPane.Chart.Fill = new Fill(Color.White,
										 Color.FromArgb(255, 255, 210),
										 -45.0F);
			XDate xmin = new XDate(DateTime.Now);
			XDate xmax = new XDate(DateTime.Now.AddDays(1));

			myPane.XAxis.Scale.MinAuto = false;
			myPane.XAxis.Scale.MaxAuto = false;
			myPane.YAxis.Scale.MinAuto = true;
			myPane.YAxis.Scale.MaxAuto = true;
			myPane.XAxis.Scale.Min = xmin;
			myPane.XAxis.Scale.Max = xmax;
			myPane.AxisChange();
			Refresh();
		}
		

		/// <summary>
		/// Recreates or clears pList1..3, then fills each from its value list and matching
		/// timestamp list; timestamps are epoch seconds and negative values are stored as 0.
		/// Example: y = -2.5 is added as 0.
		/// </summary>
		public void auffrischen()
		{
            if (pList1 == null)
            {
                pList1 = new PointPairList();
            }
            else
            {
                pList1.Clear();
            }
            if (pList2 == null)
            {
                pList2 = new PointPairList();
            }
            else
            {
                pList2.Clear();
            }
            if (pList3 == null)
            {
                pList3 = new PointPairList();
            }
            else
            {
                pList3.Clear();
            }

			for (int i = 0; i < list1.Count; i++)
			{
				// The shared tmpDate is reset to the epoch on every pass; otherwise AddSeconds
				// would add to the previous point's date.
				tmpDate.SetDate(1970, 1, 1);
				tmpDate.AddSeconds(zeitstempel1[i]);
				double y = list1[i];
				if (y >= 0)
				{
					pList1.Add(tmpDate, y);
				}
				else
				{
					pList1.Add(tmpDate, 0);
				}
			}
			for (int i = 0; i < list2.Count; i++)
			{
				tmpDate.SetDate(1970, 1, 1);
				tmpDate.AddSeconds(zeitstempel2[i]);
				double y = list2[i];
				if (y >= 0)
				{
					pList2.Add(tmpDate, y);
				}
				else
				{
					pList2.Add(tmpDate, 0);
				}
			}
			for (int i = 0; i < list3.Count; i++)
			{
				tmpDate.SetDate(1970, 1, 1);
				tmpDate.AddSeconds(zeitstempel3[i]);
				double y = list3[i];
				if (y >= 0)
				{
					pList3.Add(tmpDate, y);
				}
				else
				{
					pList3.Add(tmpDate, 0);
				}
			}
		
		}
		private XDate tmpDate = new XDate(1970, 1, 1);
		/// <summary>
		/// Fills the client area with the chart, leaving a 10-pixel margin on each side. Example: a
		/// width of 746 gives a chart 726 wide.
		/// </summary>
		private void SetSize()
		{
			zg1.Location = new Point(10, 10);
            zg1.Size = new Size(ClientRectangle.Width - 20, ClientRectangle.Height - 20);
		}
		
		/// <summary>
		/// The getters and setters of these properties hand out and replace the list objects
		/// themselves, so a caller's later changes to them are what auffrischen reads.
		/// </summary>
		public List<long> Zeitstempel1
		{
			get { return zeitstempel1; }
			set { zeitstempel1 = value; }
		}

		public List<long> Zeitstempel2
		{
			get { return zeitstempel2; }
			set { zeitstempel2 = value; }
		}

		public List<long> Zeitstempel3
		{
			get { return zeitstempel3; }
			set { zeitstempel3 = value; }
		}

		public PointPairList PList1
		{
			get { return pList1; }
			set { pList1 = value; }
		}

		public PointPairList PList2
		{
			get { return pList2; }
			set { pList2 = value; }
		}

		public PointPairList PList3
		{
			get { return pList3; }
			set { pList3 = value; }
		}

		public List<double> List1
		{
			get { return list1; }
			set { list1 = value; }
		}

		public List<double> List2
		{
			get { return list2; }
			set { list2 = value; }
		}

		public List<double> List3
		{
			get { return list3; }
			set { list3 = value; }
		}

		public ZedGraphControl Zg1
		{
			get { return zg1; }
			set { zg1 = value; }
		}
		public string NameKurve1
		{
			get { return nameKurve1; }
			set { nameKurve1 = value; }
		}

		public string NameKurve2
		{
			get { return nameKurve2; }
			set { nameKurve2 = value; }
		}

		public string NameKurve3
		{
			get { return nameKurve3; }
			set { nameKurve3 = value; }
		}
		private void alles_Click(object sender, EventArgs e)
		{
			autoScale();
		}

		/// <summary>
		/// Zooms out about the centre by adding half the span on each side, which doubles the span.
		/// Example: a 1-day range becomes 2 days with the same midpoint. Calendar snapping is
		/// switched off.
		/// </summary>
		private void minus_Click(object sender, EventArgs e)
		{
			actualView = 0;
			double min = myPane.XAxis.Scale.Min;
			double max = myPane.XAxis.Scale.Max;

			double step = (max - min) / 2;

			myPane.XAxis.Scale.Min = min - step;
			myPane.XAxis.Scale.Max = max + step;

			myPane.AxisChange();
			Refresh();
		}

		/// <summary>
		/// Pans forward by one full span, then re-snaps to the active calendar view. Example: in
		/// month view, moving January forward by about 31 days puts the midpoint in February, and
		/// monatView then fits the range to February exactly.
		/// </summary>
		private void rechts_Click(object sender, EventArgs e)
		{
			double min = myPane.XAxis.Scale.Min;
			double step = myPane.XAxis.Scale.Max - myPane.XAxis.Scale.Min;

			myPane.XAxis.Scale.Min = min + step;
			myPane.XAxis.Scale.Max = myPane.XAxis.Scale.Min + step;
			switch (actualView)
			{
				case 1:
					jahrView();
					break;
				case 2:
					monatView();
					break;
				case 3:
					wocheView();
					break;
				case 4:
					tagView();
					break;
			}

			myPane.AxisChange();
			Refresh();
		}

		/// <summary>
		/// Mirror of rechts_Click: moves back by one span and re-snaps by the midpoint, so month
		/// and year views land on whole calendar units even though their lengths differ.
		/// </summary>
		private void links_Click(object sender, EventArgs e)
		{
			double min = myPane.XAxis.Scale.Min;
			double step = myPane.XAxis.Scale.Max - myPane.XAxis.Scale.Min;

			myPane.XAxis.Scale.Min = min - step;
			myPane.XAxis.Scale.Max = myPane.XAxis.Scale.Min + step;
			switch (actualView)
			{
				case 1:
					jahrView();
					break;
				case 2:
					monatView();
					break;
				case 3:
					wocheView();
					break;
				case 4:
					tagView();
					break;
			}

			myPane.AxisChange();
			Refresh();
		}

		/// <summary>
		/// Lets ZedGraph fit both axes to all curves and drops calendar snapping.
		/// </summary>
		public void autoScale()
		{
			actualView = 0;
			myPane.XAxis.Scale.MinAuto = true;
			myPane.XAxis.Scale.MaxAuto = true;
			myPane.YAxis.Scale.MinAuto = true;
			myPane.YAxis.Scale.MaxAuto = true;

			myPane.AxisChange();
			// An autoscaled start before 1970 is treated as no usable data, and the range falls
			// back to now through now plus one day.
			XDate epoch = new XDate();
			epoch.SetDate(1970, 1, 1);
			if (myPane.XAxis.Scale.Min < epoch)
			{
				XDate xmin = new XDate(DateTime.Now);
				XDate xmax = new XDate(DateTime.Now.AddDays(1));

				myPane.XAxis.Scale.MinAuto = false;
				myPane.XAxis.Scale.MaxAuto = false;
				myPane.YAxis.Scale.MinAuto = true;
				myPane.YAxis.Scale.MaxAuto = true;
				myPane.XAxis.Scale.Min = xmin;
				myPane.XAxis.Scale.Max = xmax;

				myPane.AxisChange();
			}
			Refresh();
		}

		private void monat_Click(object sender, EventArgs e)
		{
			actualView = 2;
			monatView();
			myPane.AxisChange();
			Refresh();
		}

		/// <summary>
		/// Snaps the range to the calendar month containing the current midpoint. Example: a
		/// midpoint of 15 Feb 2024 gives 1 Feb 00:00:00 to 29 Feb 23:59:59 (28 days added for a
		/// 29-day month). AxisChange and Refresh are left to the caller.
		/// </summary>
		private void monatView()
		{
			double min = myPane.XAxis.Scale.Min;
			double max = myPane.XAxis.Scale.Max;
			double zwischen = min + (max - min) / 2;
			XDate date = new XDate(zwischen);
			int year, month, day, hour, min2, sec;
			date.GetDate(out year, out month, out day, out hour, out min2, out sec);
			date.SetDate(year, month, 1, 0, 0, 0);

			XDate date2 = new XDate(date);
			date2.AddDays(DateTime.DaysInMonth(year, month) - 1);
			date2.AddHours(23);
			date2.AddMinutes(59);
			date2.AddSeconds(59);

			myPane.XAxis.Scale.Min = date;
			myPane.XAxis.Scale.Max = date2;
		}

		/// <summary>
		/// Snaps to one year from the current midpoint: date is built from month 0 and then moved
		/// forward one month, and date2 lies exactly one calendar year after it.
		/// </summary>
		private void jahrView()
		{
			double min = myPane.XAxis.Scale.Min;
			double max = myPane.XAxis.Scale.Max;
			double zwischen = min + (max - min) / 2;
			XDate date = new XDate(zwischen);
			int year, month, day, hour, min2, sec;
			date.GetDate(out year, out month, out day, out hour, out min2, out sec);
			date.SetDate(year, 0, 1, 0, 0, 0);
			date.AddMonths(1);
			XDate date2 = new XDate(date);
			date2.AddYears(1);
			myPane.XAxis.Scale.Min = date;
			myPane.XAxis.Scale.Max = date2;
		}

		/// <summary>
		/// Snaps to the day containing the midpoint, 00:00:00 to 23:59:59. Unlike the month and
		/// year helpers it also recomputes the axes and redraws.
		/// </summary>
		private void tagView()
		{
			double min = myPane.XAxis.Scale.Min;
			double max = myPane.XAxis.Scale.Max;
			double zwischen = min + (max - min) / 2;
			XDate date = new XDate(zwischen);
			int year, month, day, hour, min2, sec;
			date.GetDate(out year, out month, out day, out hour, out min2, out sec);
			date.SetDate(year, month, day, 0, 0, 0);
			XDate date2 = new XDate(date);
			date2.AddHours(23);
			date2.AddMinutes(59);
			date2.AddSeconds(59);
			myPane.XAxis.Scale.Min = date;
			myPane.XAxis.Scale.Max = date2;

			myPane.AxisChange();
			Refresh();
		}

		private void jahr_Click(object sender, EventArgs e)
		{
			actualView = 1;
			jahrView();
			myPane.AxisChange();
			Refresh();
		}

		private void wocheView()
		{
		}

        /// <summary>
        /// For each colour, true selects watts and false selects cubic metres per hour.
        /// </summary>
        public void cursorInfoUnitElectricity(bool blue, bool red, bool green)
        {
            if (blue)
            {
                unitBlue = "W";
            }
            else
            {
                unitBlue = "m³/h";
            }
            if (red)
            {
                unitRed = "W";
            }
            else
            {
                unitRed = "m³/h";
            }
            if (green)
            {
                unitGreen = "W";
            }
            else
            {
                unitGreen = "m³/h";
            }

        }
        private string unitBlue = "W";
		private string unitRed = "W";
		private string unitGreen = "W";

		/// <summary>
		/// Returns the largest Y whose step from point i-1 to point i overlaps the visible X range.
		/// It starts at 0, so a list with fewer than two points, or with only negative values in
		/// range, gives 0.
		/// </summary>
		public double maxScale(PointPairList pList)
		{
			double max = 0;
			double min = myPane.XAxis.Scale.Min;
			double max2 = myPane.XAxis.Scale.Max;
			for (int i = 1; i < pList.Count; i++)
			{
				double yWert = pList[i].Y;
				if (pList[i].X > min && pList[i - 1].X < max2 && yWert > max)
				{
					max = yWert;
				}
			}
			return max;
		}
		
		/// <summary>
		/// Returns a custom format with a positive and a negative section; the leading space in the
		/// positive one lines positive values up with negative values. Examples: 1234.4 gives "
		/// 1234", 42.37 gives " 42.4", -5.678 gives "-5.68".
		/// </summary>
		private string getNumberFormatter(double value)
		{
			string digitFormat = "";
			if (Math.Abs(value) >= 1000 )
			{
				digitFormat = " 0000;-0000";
			}
			else if (Math.Abs(value) >= 100)
			{
				digitFormat = " 000.0;-000.0";
			}
			else if (Math.Abs(value) >= 10)
			{
				digitFormat = " 00.0;-00.0";
			}
			else
			{
				digitFormat = " 0.00;-0.00";
			}
			return digitFormat;
		}

		/// <summary>
		/// Converts the mouse pixel to chart coordinates, then for each curve finds the step
		/// interval containing the cursor and shows the later point's value in the slot's coloured
		/// label, hiding values of hidden slots.
		/// </summary>
		private void zg1_MouseMove(object sender, MouseEventArgs e)
		{
			PointF mousePt = new PointF(e.X, e.Y);
			GraphPane pane = ((ZedGraphControl)sender).MasterPane.FindChartRect(mousePt);
			if (pane != null)
			{
				double x, y;
				pane.ReverseTransform(mousePt, out x, out y);
				XDate cursorDate = new XDate(x);
				double cursorX = cursorDate;
				label4.Text = "";
				label5.Text = "";
				label6.Text = "";
                int globalLineItemCounter = 0;
                // The flat CurveList is walked in slot order using lineItemCounts; this matches
                // the order in which updateView added curves, and is what maps each curve back to
                // its slot.
                for (int slot = 0; slot < lineItemCounts.Length; slot++)
                {
                    for (int j = 0; j < lineItemCounts[slot]; j++)
                    {
                        PointPairList pList=(PointPairList)myPane.CurveList[globalLineItemCounter++].Points;
                        for (int i = 1; i < pList.Count; i++)
                        {
                            if (cursorX >= pList[i - 1].X && cursorX <= pList[i].X)
                            {
                                double yWert = pList[i].Y;
                                if (lineItemVisible[slot])
                                {
                                    switch (slot)
                                    {
                                        case 0:
                                            label4.Text = yWert.ToString(getNumberFormatter(yWert)) + units[0].getString(); ;
                                            // continue resumes the loop over points, not the
                                            // switch, so if a slot has several parts, the last
                                            // part that covers the cursor sets the label.
                                            continue;
                                        case 1:
                                            label5.Text = yWert.ToString(getNumberFormatter(yWert)) + units[1].getString(); ;
                                            continue;
                                        case 2:
                                            label6.Text = yWert.ToString(getNumberFormatter(yWert)) + units[2].getString(); ;
                                            continue;
                                        default:
                                            break;
                                    }
                                }
                            }
                        }
                    }
                }
				
				// The date format comes from localized strings, and any formatting exception is
				// discarded, leaving the previous label text.
				try
				{
					label3.Text = cursorDate.ToString(Language.getString("formatterDate") + " " + Language.getString("formatterTimeSeconds"));
				}
				catch (Exception)
				{
				}
				Refresh();
			}
			else
			{
				// Outside the chart rectangle all readout labels are cleared and redrawn at once.
				label3.Text = "";
				label3.Refresh();
				label4.Text = "";
				label4.Refresh();
				label5.Text = "";
				label5.Refresh();
				label6.Text = "";
				label6.Refresh();
			}
		}

		/// <summary>
		/// Zooms in about the centre by removing a quarter of the span from each side, which halves
		/// it. Example: 4 days become the middle 2 days.
		/// </summary>
		private void plus_Click(object sender, EventArgs e)
		{
			actualView = 0;
			double min = myPane.XAxis.Scale.Min;
			double max = myPane.XAxis.Scale.Max;

			double step = (max - min) / 4;

			myPane.XAxis.Scale.Min = min + step;
			myPane.XAxis.Scale.Max = max - step;

			myPane.AxisChange();
			Refresh();
		}

		private void tag_Click(object sender, EventArgs e)
		{
			actualView = 4;
			tagView();
			myPane.AxisChange();
			Refresh();
		}

		/// <summary>
		/// Puts the visible date range in the title. One second is taken off the end so a range
		/// ending at the next midnight shows a single date. Example: 00:00 on 1 Mar to 00:00 on 2
		/// Mar shows only 1 Mar.
		/// </summary>
		private void zg1_Paint(object sender, PaintEventArgs e)
		{
			System.Console.Write('P');
			double min = myPane.XAxis.Scale.Min;
			XDate dtMin = new XDate(min);
			double max = myPane.XAxis.Scale.Max;
			XDate dtMax = new XDate(max);
			dtMax.AddSeconds(-1);
			string x = dtMin.ToString(Language.getString("formatterDate"));
			string y = dtMax.ToString(Language.getString("formatterDate"));
			if (x == y)
			{
				myPane.Title.Text = x;
			}
			else
			{
				myPane.Title.Text = x + " - " + y;
			}
		}

		private void woche_Click(object sender, EventArgs e)
		{
		}

		private void label3_Click(object sender, EventArgs e)
		{
		}

		private void zg1_Load(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Places the controls relative to the given size, using the screen DPI as a percentage
		/// scale with a floor of 100. Example: 96 DPI counts as 100, so buttons sit 151 pixels
		/// above the bottom; at 144 DPI the offset is 151*144/100 = 217 after integer division.
		/// </summary>
		public void autoPositionElements(int width, int height)
		{
			Graphics graph = CreateGraphics();
			int dpiY = (int)graph.DpiY;
			if (dpiY < 100)
			{
				dpiY = 100;
			}
			int dpiX = (int)graph.DpiX;
			if (dpiX < 100)
			{
				dpiX = 100;
			}
			graph.Dispose();
			Point p = alles.Location;
			p.Y = height - 151 * dpiY / 100;
			alles.Location = p;
			p = tag.Location;
			p.Y = height - 151 * dpiY / 100;
			tag.Location = p;
			p = monat.Location;
			p.Y = height - 151 * dpiY / 100;
			monat.Location = p;
			p = jahr.Location;
			p.Y = height - 151 * dpiY / 100;
			jahr.Location = p;
			p = minus.Location;
			p.Y = height - 151 * dpiY / 100;
			minus.Location = p;
			p = plus.Location;
			p.Y = height - 151 * dpiY / 100;
			plus.Location = p;
			p = rechts.Location;
			p.Y = height - 151 * dpiY / 100;
			rechts.Location = p;
			p = links.Location;
			p.Y = height - 151 * dpiY / 100;
			links.Location = p;
			Size s = new Size();
			s.Width = width - 250*dpiX/100;
			s.Height = height - 160 * dpiY / 100;
			zg1.Size = s;
			p = groupBox1.Location;
			p.Y = height - 152 * dpiY / 100;
			// Aligns the cursor box's right edge with the chart's right edge.
			p.X = zg1.Size.Width - groupBox1.Width;
			groupBox1.Location = p;
		}

        /// <summary>
        /// graphVisibleIndex must be 0..2. The flag is stored for future rebuilds, and every
        /// existing curve of that slot is switched by walking the flat CurveList with the per-slot
        /// counts.
        /// </summary>
        public void graphVisible(int graphVisibleIndex, bool visible) 
        {
            lineItemVisible[graphVisibleIndex] = visible;
            int globalLineItemCounter = 0;
            for (int slot = 0; slot < lineItemCounts.Length; slot++)
            {
                for (int j = 0; j < lineItemCounts[slot]; j++)
                {
                    if (graphVisibleIndex == slot)
                    {
                        myPane.CurveList[globalLineItemCounter].IsVisible = visible;
                    }
                    globalLineItemCounter++;
                }
            }
        }

		/// <summary>
		/// Releases the designer component container along with the base control.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Creates the chart, the eight navigation buttons and the cursor box, and wires their
		/// handlers. Vertical pan and zoom are disabled on the chart, so mouse navigation only
		/// moves the time axis. The fixed positions here are later overridden by
		/// autoPositionElements.
		/// </summary>
		private void InitializeComponent()
		{
			components = new Container();
			zg1 = new ZedGraphControl();
			alles = new Button();
			plus = new Button();
			minus = new Button();
			tag = new Button();
			monat = new Button();
			rechts = new Button();
			links = new Button();
			label1 = new Label();
			jahr = new Button();
			minDate = new Label();
			groupBox1 = new GroupBox();
			label6 = new Label();
			label5 = new Label();
			label4 = new Label();
			label3 = new Label();
			label2 = new Label();
			groupBox1.SuspendLayout();
			SuspendLayout();
			// zg1
			zg1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			zg1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			zg1.IsAutoScrollRange = true;
			zg1.IsEnableVPan = false;
			zg1.IsEnableVZoom = false;
			zg1.IsSynchronizeXAxes = true;
			zg1.IsSynchronizeYAxes = true;
			zg1.Location = new Point(0, 0);
			zg1.Margin = new Padding(4);
			zg1.MinimumSize = new Size(745, 530);
			zg1.Name = "zg1";
			zg1.RightToLeft = RightToLeft.No;
			zg1.ScrollGrace = 0;
			zg1.ScrollMaxX = 0;
			zg1.ScrollMaxY = 0;
			zg1.ScrollMaxY2 = 0;
			zg1.ScrollMinX = 0;
			zg1.ScrollMinY = 0;
			zg1.ScrollMinY2 = 0;
			zg1.Size = new Size(745, 530);
			zg1.TabIndex = 0;
			zg1.Paint += new PaintEventHandler(zg1_Paint);
			zg1.Load += new EventHandler(zg1_Load);
			zg1.MouseMove += new MouseEventHandler(zg1_MouseMove);
			// alles
			alles.BackColor = SystemColors.Control;
			alles.Location = new Point(381, 536);
			alles.Name = "alles";
			alles.Size = new Size(48, 48);
			alles.TabIndex = 1;
			alles.UseVisualStyleBackColor = true;
			alles.Click += new EventHandler(alles_Click);
			// plus
			plus.BackColor = SystemColors.Control;
			plus.Location = new Point(165, 536);
			plus.Name = "plus";
			plus.Size = new Size(48, 48);
			plus.TabIndex = 2;
			plus.UseVisualStyleBackColor = true;
			plus.Click += new EventHandler(plus_Click);
			// minus
			minus.BackColor = SystemColors.Control;
			minus.Location = new Point(111, 536);
			minus.Name = "minus";
			minus.Size = new Size(48, 48);
			minus.TabIndex = 3;
			minus.UseVisualStyleBackColor = true;
			minus.Click += new EventHandler(minus_Click);
			// tag
			tag.BackColor = SystemColors.Control;
			tag.Location = new Point(219, 536);
			tag.Name = "tag";
			tag.Size = new Size(48, 48);
			tag.TabIndex = 5;
			tag.UseVisualStyleBackColor = true;
			tag.Click += new EventHandler(tag_Click);
			// monat
			monat.BackColor = SystemColors.Control;
			monat.Location = new Point(273, 536);
			monat.Name = "monat";
			monat.Size = new Size(48, 48);
			monat.TabIndex = 6;
			monat.UseVisualStyleBackColor = true;
			monat.Click += new EventHandler(monat_Click);
			// rechts
			rechts.BackColor = SystemColors.Control;
			rechts.Location = new Point(57, 536);
			rechts.Name = "rechts";
			rechts.Size = new Size(48, 48);
			rechts.TabIndex = 7;
			rechts.UseVisualStyleBackColor = true;
			rechts.Click += new EventHandler(rechts_Click);
			// links
			links.BackColor = SystemColors.Control;
			links.Location = new Point(3, 536);
			links.Name = "links";
			links.Size = new Size(48, 48);
			links.TabIndex = 8;
			links.UseVisualStyleBackColor = true;
			links.Click += new EventHandler(links_Click);
			// label1
			label1.AutoSize = true;
			label1.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
			label1.Location = new Point(6, 15);
			label1.Name = "label1";
			label1.Size = new Size(0, 16);
			label1.TabIndex = 9;
			// jahr
			jahr.BackColor = SystemColors.Control;
			jahr.Location = new Point(327, 536);
			jahr.Name = "jahr";
			jahr.Size = new Size(48, 48);
			jahr.TabIndex = 10;
			jahr.UseVisualStyleBackColor = true;
			jahr.Click += new EventHandler(jahr_Click);
			// minDate
			minDate.AutoSize = true;
			minDate.BackColor = Color.White;
			minDate.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
			minDate.Location = new Point(83, 495);
			minDate.Name = "minDate";
			minDate.Size = new Size(100, 24);
			minDate.TabIndex = 11;
			minDate.Text = "StartDatum";
			minDate.Visible = false;
			// groupBox1
			groupBox1.Controls.Add(label6);
			groupBox1.Controls.Add(label5);
			groupBox1.Controls.Add(label4);
			groupBox1.Controls.Add(label3);
			groupBox1.Controls.Add(label2);
			groupBox1.Controls.Add(label1);
			groupBox1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
			groupBox1.ForeColor = Color.Black;
			groupBox1.Location = new Point(472, 531);
			groupBox1.Name = "groupBox1";
			groupBox1.Size = new Size(271, 50);
			groupBox1.TabIndex = 12;
			groupBox1.TabStop = false;
			// label6
			label6.AutoSize = true;
			label6.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
			label6.ForeColor = Color.Green;
			label6.Location = new Point(209, 31);
			label6.Name = "label6";
			label6.Size = new Size(0, 16);
			label6.TabIndex = 14;
			// label5
			label5.AutoSize = true;
			label5.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
			label5.ForeColor = Color.Red;
			label5.Location = new Point(142, 31);
			label5.Name = "label5";
			label5.Size = new Size(0, 16);
			label5.TabIndex = 13;
			// label4
			label4.AutoSize = true;
			label4.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
			label4.ForeColor = Color.Blue;
			label4.Location = new Point(73, 31);
			label4.Name = "label4";
			label4.Size = new Size(0, 16);
			label4.TabIndex = 12;
			// label3
			label3.AutoSize = true;
			label3.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
			label3.Location = new Point(73, 15);
			label3.Name = "label3";
			label3.Size = new Size(0, 16);
			label3.TabIndex = 11;
			label3.Click += new EventHandler(label3_Click);
			// label2
			label2.AutoSize = true;
			label2.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
			label2.Location = new Point(6, 31);
			label2.Name = "label2";
			label2.Size = new Size(0, 16);
			label2.TabIndex = 10;
			// Graphik
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			BackColor = Color.Transparent;
			Controls.Add(groupBox1);
			Controls.Add(minDate);
			Controls.Add(jahr);
			Controls.Add(links);
			Controls.Add(rechts);
			Controls.Add(monat);
			Controls.Add(tag);
			Controls.Add(minus);
			Controls.Add(plus);
			Controls.Add(alles);
			Controls.Add(zg1);
			Name = "Graphik";
			Size = new Size(746, 590);
			groupBox1.ResumeLayout(false);
			groupBox1.PerformLayout();
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
