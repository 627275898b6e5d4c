/*
 * A WinForms user control that draws up to three series of power readings in watts as a blue, red
 * and green bar chart over a date axis. Callers fill each value list and its matching timestamp
 * list, in seconds since 1970-01-01, then call CreateChart once. CreateChart builds the three
 * point lists, adds the bars and styles the pane. auffrischen later refills those same point lists
 * from the current data. The graphVisible setters only work after CreateChart has created the bar
 * items.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ZedGraph;

namespace EnergyMonitoringApp
{
    public partial class Saeulendiagramm : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Each value list is matched index by index with the timestamp list of the same number, so
        /// a value list longer than its timestamp list makes the loops throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        private List<int> list1 = new List<int>();
        private List<int> list2 = new List<int>();
        private List<int> list3 = new List<int>();
        private List<long> zeitstempel1 = new List<long>();
        private List<long> zeitstempel2 = new List<long>();
        private List<long> zeitstempel3 = new List<long>();
        PointPairList pList1;
        PointPairList pList2;
        PointPairList pList3;
        BarItem myCurve1;
        BarItem myCurve2;
        BarItem myCurve3;
        /// <summary>
        /// Scratch date shared by every loop, so it is reset to the epoch before each point. For
        /// example, a timestamp of 3600 gives 1970-01-01 01:00.
        /// </summary>
        XDate tmpDate = new XDate(1970, 1, 1);

        public Saeulendiagramm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// CreateChart replaces this list with a new one, so a value set here before that call is
        /// discarded.
        /// </summary>
        public ZedGraph.PointPairList PList1
        {
            get { return pList1; }
            set { pList1 = value; }
        }

        public ZedGraph.PointPairList PList2
        {
            get { return pList2; }
            set { pList2 = value; }
        }

        public ZedGraph.PointPairList PList3
        {
            get { return pList3; }
            set { pList3 = value; }
        }

        public List<int> List1
        {
            get { return list1; }
            set { list1 = value; }
        }

        public List<int> List2
        {
            get { return list2; }
            set { list2 = value; }
        }

        public List<int> List3
        {
            get { return list3; }
            set { list3 = value; }
        }

        public ZedGraph.ZedGraphControl Zg1
        {
            get { return zg1; }
            set { zg1 = value; }
        }

        private void Saeulendiagramm_Load(object sender, EventArgs e)
        {

        }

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

        /// <summary>
        /// The pane comes from the control passed in, which need not be zg1. Each call appends
        /// three more bars, because AddBar adds to the pane's curve list.
        /// </summary>
        public void CreateChart(ZedGraphControl zgc)
        {
            GraphPane myPane = zgc.GraphPane;
            pList1 = new PointPairList();
            pList2 = new PointPairList();
            pList3 = new PointPairList();
            myPane.Title.Text = "Lastprofil als Säulendiagramm";
            myPane.XAxis.Title.Text = "Zeit ";
            myPane.YAxis.Title.Text = "Leistung (W)";

            for (int i = 0; i < list1.Count; i++)
            {
                // Negative readings get no point, so -1 at index 2 leaves no bar at that time.
                // Later indices still read their own timestamps.
                if (list1[i] >= 0)
                {
                    // AddSeconds adds to the current date, so without this reset each timestamp
                    // would stack on the one before.
                    tmpDate.SetDate(1970, 1, 1);
                    tmpDate.AddSeconds(zeitstempel1[i]);
                    pList1.Add(tmpDate, list1[i]);
                }
            }

            for (int i = 0; i < list2.Count; i++)
            {
                if (list2[i] >= 0)
                {
                    tmpDate.SetDate(1970, 1, 1);
                    tmpDate.AddSeconds(zeitstempel2[i]);
                    pList2.Add(tmpDate, list2[i]);
                }
            }

            for (int i = 0; i < list3.Count; i++)
            {
                if (list3[i] >= 0)
                {
                    tmpDate.SetDate(1970, 1, 1);
                    tmpDate.AddSeconds(zeitstempel3[i]);
                    pList3.Add(tmpDate, list3[i]);
                }
            }

            // The empty labels leave the legend without text for these bars.
            myCurve1 = myPane.AddBar("", pList1, Color.Blue);
            myCurve2 = myPane.AddBar("", pList2, Color.Red);
            myCurve3 = myPane.AddBar("", pList3, Color.Green);

            myCurve1.Bar.Border.Color = Color.Blue;
            myCurve2.Bar.Border.Color = Color.Red;
            myCurve3.Bar.Border.Color = Color.Green;

            myPane.Legend.Position = LegendPos.Bottom;

            myPane.XAxis.Type = AxisType.Date;

            myPane.Chart.Fill = new Fill(Color.White, Color.FromArgb(255, 255, 166), 45.0F);
            // AxisChange computes the automatic scale from the data. Only after that are Max and
            // MajorStep filled in, and Max is raised by one step for headroom: an auto maximum of
            // 500 with a step of 100 becomes 600.
            zgc.AxisChange();
            myPane.YAxis.Scale.Max = myPane.YAxis.Scale.Max + myPane.YAxis.Scale.MajorStep;

        }

        /// <summary>
        /// Clears the point lists rather than replacing them, and creates any list that is still
        /// null. It uses the same filter and epoch conversion as CreateChart. It does not call
        /// AxisChange or redraw, so the caller must do that for the scale and display to update.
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
                if (list1[i] >= 0)
                {
                    tmpDate.SetDate(1970, 1, 1);
                    tmpDate.AddSeconds(zeitstempel1[i]);
                    pList1.Add(tmpDate, list1[i]);
                }
            }

            for (int i = 0; i < list2.Count; i++)
            {
                if (list2[i] >= 0)
                {
                    tmpDate.SetDate(1970, 1, 1);
                    tmpDate.AddSeconds(zeitstempel2[i]);
                    pList2.Add(tmpDate, list2[i]);
                }
            }

            for (int i = 0; i < list3.Count; i++)
            {
                if (list3[i] >= 0)
                {
                    tmpDate.SetDate(1970, 1, 1);
                    tmpDate.AddSeconds(zeitstempel3[i]);
                    pList3.Add(tmpDate, list3[i]);
                }
            }

        }

        private void zg1_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Throws NullReferenceException if set before CreateChart, because myCurve1 stays null
        /// until then. The same holds for the two setters below.
        /// </summary>
        public bool graphVisible1
        {
            set { myCurve1.IsVisible = value; }
        }

        public bool graphVisible2
        {
            set { myCurve2.IsVisible = value; }
        }

        public bool graphVisible3
        {
            set { myCurve3.IsVisible = value; }
        }

    }
}
