/*
 * Edits a simulation period as a start, an end and a duration in days, hours, minutes and seconds,
 * keeping the two forms in step. Changing either picker recomputes the duration boxes and asks the
 * presenter to update its back node. Leaving a duration box recomputes the end as start plus the
 * four boxes. Setting the end that way raises the end picker's ValueChanged, so the boxes are
 * rewritten in normalised form. The presenter must be set through Presenter before the control
 * loads, since OnLoad and the node-id members call into it.
 */
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.SmartParts;
using LANNOLOR.Amelia.SimulationModule.Properties;
using LANNOLOR.Amelia.ProjectNodeData.Interface;
using LANNOLOR.Amelia.Infrastructure.Interface;
using Microsoft.Practices.ObjectBuilder;
using LANNOLOR.Amelia.DbEditorCommon.BackNodeEditorBase;

namespace LANNOLOR.Amelia.SimulationModule.SimulationPeriodView
{
    [SmartPart]
    public partial class SimulationPeriodView : UserControl, ISimulationPeriodView, IBackNodeEditor, ISmartPartInfoProvider
    {
        #region fields

        private SimulationPeriodViewPresenter _presenter;

        #endregion

        #region properties

        /// <summary>
        /// CreateNew has ObjectBuilder supply a fresh presenter here; the setter points it back at
        /// this view, and Dispose later disposes it.
        /// </summary>
        [CreateNew]
        public SimulationPeriodViewPresenter Presenter
        {
            set
            {
                _presenter = value;
                _presenter.View = this;
            }
        }

        public string NodeIdKey
        {
            get { return _presenter.CurrentBackNodeId; }
        }

        #endregion

        #region methods
        
        public SimulationPeriodView()
        {
            InitializeComponent();

            dateTimePickerStart.CustomFormat = "MM-dd-yyyy HH:mm:ss";
            dateTimePickerEnd.CustomFormat = "MM-dd-yyyy HH:mm:ss";

            groupBoxModelType.Text = Resources.SimulationPeriodView_Model_type;
            label7.Text = Resources.SimulationPeriodView_Second;
            label6.Text = Resources.SimulationPeriodView_Minute;
            label5.Text = Resources.SimulationPeriodView_Hour;
            label4.Text = Resources.SimulationPeriodView_Day;
            label3.Text = Resources.SimulationPeriodView_Duration;
            label2.Text = Resources.SimulationPeriodView_Simulation_end;
            label1.Text = Resources.SimulationPeriodView_Simulation_start;
            button1.Text = Resources.SimulationPeriodView_Apply_default_period;
            buttonDefaultPeriod.Text = Resources.SimulationPeriodView_Default_period;
            
        }
        
        /// <summary>
        /// Lets the presenter finish its setup before the Load event reaches other handlers.
        /// </summary>
        protected override void OnLoad(System.EventArgs e)
        {
            _presenter.OnViewReady();
            base.OnLoad(e);
        }

        /// <summary>
        /// In this class both data hooks are empty: nothing is loaded into or read from the
        /// controls through them, and GetDataFromUI returns null.
        /// </summary>
        public virtual void SetUIData(IProjectData uiData)
        {
        }

        public virtual IProjectData GetDataFromUI()
        {
            return null;
        }

        /// <summary>
        /// Null or empty ids are ignored, so the presenter keeps whatever node id it had.
        /// </summary>
        public void SetPresenterNodeViewIdKey(string nodeviewIdKey)
        {
            if(!string.IsNullOrEmpty(nodeviewIdKey))
            {
                _presenter.CurrentBackNodeId = nodeviewIdKey;
            }
        }

        #endregion

        #region Implementation of ISmartPartInfoProvider

        /// <summary>
        /// Creates the requested info type through its parameterless constructor and fills it with
        /// fixed text, not the resource strings used for the labels.
        /// </summary>
        public ISmartPartInfo GetSmartPartInfo(System.Type smartPartInfoType)
        {
            ISmartPartInfo info = (ISmartPartInfo)System.Activator.CreateInstance(smartPartInfoType);
            info.Title = "Simulation period";
            info.Description = "Simulation period";
            return info;
        }

        #endregion

        private void dateTimePickerStart_ValueChanged(object sender, System.EventArgs e)
        {
            if (_DateTimeValidation())
            {
                _CalDuration();
                _presenter.UpdataBackNode();
            }
            else
            {
                // Moving the start past the end resets the end picker, not the start, and leaves
                // the duration boxes and back node as they were.
                dateTimePickerEnd.ResetText();
            }
        }

        private void dateTimePickerEnd_ValueChanged(object sender, System.EventArgs e)
        {
            if (_DateTimeValidation())
            {
                _CalDuration();
                _presenter.UpdataBackNode();
            }
            else
            {
                dateTimePickerEnd.ResetText();
            }
        }

        /// <summary>
        /// Shared by the four duration boxes. Text that is not an integer, or that puts the end out
        /// of the pickers' range, cancels validation, which keeps focus in the box, and clears it.
        /// Empty text counts as zero.
        /// </summary>
        private void textbox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            TextBox tb = (TextBox)sender;

            if (null != tb)
            {
                var val = 0;
                if (_TextboxIntegerValidation(tb, out val))
                {
                    try
                    {
                        // Recomputes the end from all four boxes, not only this one, so the end
                        // changes only when every box holds an integer or is empty.
                        _CalEndDateTime();
                    }
                    catch (System.ArgumentOutOfRangeException)
                    {
                        // An end past the last date the pickers take is refused like text that
                        // is not an integer.
                        e.Cancel = true;
                        tb.ResetText();
                    }
                }
                else
                {
                    e.Cancel = true;
                    tb.ResetText();
                }
            }
        }

        private bool _DateTimeValidation()
        {
            return dateTimePickerEnd.Value >= dateTimePickerStart.Value;
        }

        private bool _TextboxIntegerValidation(TextBox control, out int val)
        {
            bool result = false;
            val = 0;

            if(null != control)
            {
                result = true;
                if (!string.IsNullOrEmpty(control.Text))
                {
                    result = int.TryParse(control.Text, out val);
                }
            }

            return result;
        }

        /// <summary>
        /// Example: end minus start of 2 days 5 h 10 min 15 s fills the boxes with 2, 5, 10 and 15.
        /// Days are not capped, so 40 days shows as 40.
        /// </summary>
        private void _CalDuration()
        {
            if (_DateTimeValidation())
            {
                var ts = dateTimePickerEnd.Value - dateTimePickerStart.Value;

                tbDay.Text = ts.Days.ToString();
                tbHour.Text = ts.Hours.ToString();
                tbMin.Text = ts.Minutes.ToString();
                tbSecond.Text = ts.Seconds.ToString();
            }
        }

        /// <summary>
        /// Values carry over into larger units. Example: Minute 90 with the other boxes at 0 puts
        /// the end 1 h 30 min after the start, and the end picker's ValueChanged then rewrites the
        /// boxes as 0, 1, 30, 0.
        /// </summary>
        private void _CalEndDateTime()
        {
            int day = 0;
            int hour = 0;
            int min = 0;
            int sec = 0;

            var dayResult = _TextboxIntegerValidation(tbDay, out day);
            var hourResult = _TextboxIntegerValidation(tbHour, out hour);
            var minResult = _TextboxIntegerValidation(tbMin, out min);
            var secResult = _TextboxIntegerValidation(tbSecond, out sec);

            if (dayResult)
            {
                if (hourResult)
                {
                    if (minResult)
                    {
                        if (secResult)
                        {
                            //calculate end date time
                            var endtime = dateTimePickerStart.Value;

                            endtime = endtime.AddDays(day);
                            endtime = endtime.AddHours(hour);
                            endtime = endtime.AddMinutes(min);
                            endtime = endtime.AddSeconds(sec);

                            // An out-of-range result makes the Add calls or this assignment throw
                            // ArgumentOutOfRangeException, which textbox_Validating turns into a
                            // refused entry.
                            dateTimePickerEnd.Value = endtime;
                        }
                    }
                }
            }
        }

        public void SubControlDataChange()
        {
        }
    }
}
