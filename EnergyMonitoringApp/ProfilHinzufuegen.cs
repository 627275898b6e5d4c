/*
 * Dialog that fills one profile slot: a combo box picks the data source, and the four option
 * controls share one area, so the handler shows the matching one and hides the rest. The option
 * controls report back through okbutton, cancelButton and lockprofilauswahl events, which set the
 * OK button, the cancel button and the combo box. For SEM and MUC readouts the form is passed to
 * the controller as its view; the callbacks below reach the controls through Invoke on the UI
 * thread. buttonPressed, readoutInProgress and canceled carry the handshake between the UI
 * handlers and those callbacks, and readoutFinished blocks its caller until the user presses OK or
 * closes the dialog.
 */
using CommonClasses;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace EnergyMonitoringApp
{
    //Klasse dient der Anzeige der Optionen wenn man versucht ein neues Lastprofil zu erstellen.
    public partial class ProfilHinzufuegen : Form, HEMController.IControllerToView
    {

        /// <summary>
        /// When true, the combo box gets four entries (SEM 0, MUC 1, database 2, user-defined 3);
        /// when false the MUC entry is missing and database and user-defined move to 1 and 2. Every
        /// handler maps indices this way, so the value has to stay the same from construction until
        /// the dialog closes.
        /// </summary>
        public static bool withMUC = false;

        private EMCore.AuslesenMuc muc;
        private EMCore.Daten daten = null;
        private int lgNr = 0;
        public event dataChanged auslesungErfolgt;
        public event lastgangEditiert lastgangEdit;
        public event CloseWindowDelegate closeWindowDelegate;
        private Control parentcontrol;
        private int selectedIndex = 0;
        /// <summary>
        /// True from the start of an SEM readout or a MUC detect or readout until an error,
        /// detection or finish callback resets it; while true, any close attempt on the SEM or MUC
        /// entry shows the abort warning.
        /// </summary>
        private bool readoutInProgress = false;
        /// <summary>
        /// Handshake with readoutFinished: 0 while undecided, 1 after OK on the SEM or MUC entry, 2
        /// once allowClosing lets the dialog close on those entries. readoutFinished polls this
        /// value until it leaves 0.
        /// </summary>
        private int buttonPressed = 0;
        /// <summary>
        /// Set when the user confirms the abort warning; isCanceled exposes it to the controller,
        /// and errorOccurred then closes the dialog instead of showing a message.
        /// </summary>
        private bool canceled = false;
        /// <summary>
        /// OK button state per combo entry, indexed by SelectedIndex, so four slots cover the
        /// longest item list. Example: the SEM control enables OK at index 0, the user switches to
        /// index 1 and sees that entry's stored false, and switching back to 0 restores true.
        /// </summary>
        private bool[] okButtonArray = new bool[4];

        public delegate void dataChanged(EMCore.Auslesen data);
        public delegate void lastgangEditiert(int lastgang1, int lastgang2, int operation);

        /// <summary>
        /// Handler for the option controls' okbutton events. It stores the state under the current
        /// SelectedIndex, so it expects a selection to exist; index -1 would be outside
        /// okButtonArray.
        /// </summary>
        private void okButton(bool status)
        {
            buttonOk.Enabled = status;
            okButtonArray[profilAuswahl.SelectedIndex] = status;
        }

        /// <summary>
        /// Raised by the MUC control to enable or disable the dialog's cancel button.
        /// </summary>
        private void cancelButton(bool state)
        {
            buttonAbbrechen.Enabled = state;
        }

        /// <summary>
        /// Disables the source combo box while an option control is busy, so the visible control
        /// cannot be swapped mid-operation; Refresh repaints at once instead of on the next paint
        /// message.
        /// </summary>
        private void lockProfilAuswahl(bool lockBit)
        {
            profilAuswahl.Enabled = !lockBit;
            this.Refresh();
        }
        
        //Konstruktor der Klasse ProfilHinzufuegen
        public ProfilHinzufuegen(Control parent, ProfileInfos profileInfos,int profileSlotIndex)
        {
            parentcontrol = parent;
            InitializeComponent();
            // The slot must be set here because the profileInfos arrays below are indexed by it
            // and it is passed to every controller call.
            LgNr = profileSlotIndex;
            

            mucOptions1.ProfileMedium = profileInfos.profileMedia[LgNr];
            mucOptions1.ProfileIndex = profileInfos.profileIndices[LgNr];

            benutzerdefOptions1.ChosenLastgang = LgNr;
            benutzerdefOptions1.profileExists = profileInfos.profileExists;
            benutzerdefOptions1.selectedIndices = profileInfos.selectedIndices;
            benutzerdefOptions1.startTimes = profileInfos.startTimes;
            benutzerdefOptions1.endTimes = profileInfos.endTimes;
            benutzerdefOptions1.profileMedia = profileInfos.profileMedia;
            benutzerdefOptions1.units = profileInfos.units;


            // actualizeView runs after all arrays are assigned, so the user-defined control builds
            // its view from the complete profile information.
            benutzerdefOptions1.actualizeView();

            //Der OptionenDelegat einer jeden Klasse wird auf die an den ButtonOK.Enabled angehangen.
            //instanziieren wird er in den jeweiligen Klassn.
            
            benutzerdefOptions1.okbutton += okButton;
            // Each option control reports its own readiness; these handlers turn that into the
            // dialog's OK, cancel and combo-box state.
            mucOptions1.okbutton += okButton;
            mucOptions1.cancelButton += cancelButton;
            mucOptions1.lockprofilauswahl += lockProfilAuswahl;
            sem16Options1.okbutton += okButton;
            sem16Options1.lockprofilauswahl += lockProfilAuswahl;
            // The SEM control's addtimes event is wired to its own addTimesComboBox method; the
            // dialog only connects the two.
            sem16Options1.addtimes += sem16Options1.addTimesComboBox;
            datenbankOptions1.okbutton += okButton;
            datenbankOptions1.lockprofilauswahl += lockProfilAuswahl;

            HEMModel.IViewToModel viewToModel = Program.getModel();
            List<string> dbInhalt = null;
            // dbInhalt is filled through out. Any non-empty error string aborts construction with
            // an exception, so the form is never shown.
            string error = viewToModel.databaseProfileList(out dbInhalt);
            
            if (error != "")
            {
                throw new Exception();
            }

            // The database control gets the list of stored profiles here, before its entry can be
            // selected.
            datenbankOptions1.setDBInhalt(dbInhalt);            

            // readoutCanceled invokes this delegate through Invoke, so a call from outside the UI
            // thread still closes the dialog on the UI thread.
            closeWindowDelegate += closeWindow;
         

            //Labels werden je nach Spach gesetzt.
            datenQuelleSchrift.Text = Language.getString("profileHeadlineLabel");
            buttonOk.Text = Language.getString("profileButtonOK");
            buttonAbbrechen.Text = Language.getString("profileButtonCancel");
            this.Text = Language.getString("profileHead");

            // The item order fixes the index mapping used by every handler: with MUC 0 SEM, 1 MUC,
            // 2 database, 3 user-defined; without it 0 SEM, 1 database, 2 user-defined.
            if (withMUC)
            {
                profilAuswahl.Items.AddRange(new object[] {
                            Language.getString("profileComboBoxSEM"),
                            Language.getString("profileComboBoxMUC"),
                            Language.getString("profileComboBoxDB"),
                            Language.getString("profileComboBoxUser")});
            }
            else
            {
                profilAuswahl.Items.AddRange(new object[] {
                            Language.getString("profileComboBoxSEM"),
                            Language.getString("profileComboBoxDB"),
                            Language.getString("profileComboBoxUser")});
            }
            //ComboBox zeigt zu beginn immer auf die SEM Optionen.
            profilAuswahl.SelectedIndex = 0;
            // Setting SelectedIndex to 0 above already fired profilAuswahl_SelectedIndexChanged,
            // which loaded okButtonArray[0] (false) into the OK button and showed the SEM control;
            // this call repeats the SEM-only visibility.
            semOptionsInitialize();
        }

        /// <summary>
        /// For SEM, or MUC when enabled, OK only sets buttonPressed to 1, which releases the
        /// waiting loop in readoutFinished so it returns the chosen data. For the database and
        /// user-defined entries it starts the controller's load or profile operation with slot
        /// LgNr. Any exception is shown in a message box, and the dialog closes in every case.
        /// </summary>
        private void buttonOk_Click(object sender, EventArgs e)
        {
            try
            {
                if (profilAuswahl.SelectedIndex == 0)
                {
                    buttonPressed = 1;
                }
                if ((profilAuswahl.SelectedIndex == 1) && withMUC)
                {
                    buttonPressed = 1;
                }
                else if (((profilAuswahl.SelectedIndex == 1) && !(withMUC)) || ((profilAuswahl.SelectedIndex == 2) && withMUC))
                {
                    HEMController.IViewToController viewToController = Program.getController();
                    HEMModel.IControllerToModel controllerToModel = (HEMModel.IControllerToModel)Program.getModel();
                    viewToController.databaseLoad(datenbankOptions1.getDBName(), this, controllerToModel, LgNr);
                }
                else if (((profilAuswahl.SelectedIndex == 2) && !(withMUC)) || ((profilAuswahl.SelectedIndex == 3) && withMUC))
                {
                    HEMController.IViewToController viewToController = Program.getController();
                    HEMModel.IControllerToModel controllerToModel = (HEMModel.IControllerToModel)Program.getModel();
                    // Besides the operation code and the time range, the controller gets the
                    // selected index of each source profile, read from selectedIndices at
                    // positions Lg1 and Lg2.
                    viewToController.profileProcess(
                        benutzerdefOptions1.Op, 
                        benutzerdefOptions1.Lg1, 
                        benutzerdefOptions1.Lg2, 
                        benutzerdefOptions1.selectedIndices[benutzerdefOptions1.Lg1], 
                        benutzerdefOptions1.selectedIndices[benutzerdefOptions1.Lg2],
                        benutzerdefOptions1.DateTimeStart,
                        benutzerdefOptions1.DateTimeEnd,
                        this,
                        controllerToModel,
                        LgNr);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, this.Text);
            }

            // This close passes FormClosing: buttonPressed is 1 for the SEM and MUC entries, and
            // allowClosing returns true for the others.
            this.Close();
        }

        //laden
        public void semOptionsInitialize()
        {
            // The four option controls overlap in one area, so the hidden ones must stay invisible
            // for the SEM control to be usable.
            sem16Options1.Visible = true;

            mucOptions1.Visible = false;
            datenbankOptions1.Visible = false;
            benutzerdefOptions1.Visible = false;
        }

        public void setParent(Control cont)
        {
            this.Parent = cont;
        }

        /// <summary>
        /// Shows the option control of the new entry, hides the others and restores the OK state
        /// stored for that entry.
        /// </summary>
        private void profilAuswahl_SelectedIndexChanged(object sender, EventArgs e)
        {
            //changes the state of the messegebox when the selection changes.
            buttonOk.Enabled = okButtonArray[profilAuswahl.SelectedIndex];
            //ComboBox wird aufommen damit der Zustand der SO/MO  etc.
            //weiß bzw. in den Bedienelemente geschrieben werden kann.
            // A cached copy of the selection. progressChanged and readoutFinished read this field
            // rather than the combo box.
            selectedIndex = profilAuswahl.SelectedIndex;
            if (withMUC)
            {
                switch (selectedIndex)
                {
                    case 0:
                        {
                            sem16Options1.Visible = true;

                            mucOptions1.Visible = false;
                            datenbankOptions1.Visible = false;
                            benutzerdefOptions1.Visible = false;
                            break;
                        }
                    case 1:
                        {
                            sem16Options1.Visible = false;

                            mucOptions1.Visible = true;

                            datenbankOptions1.Visible = false;
                            benutzerdefOptions1.Visible = false;
                            break;
                        }
                    case 2:
                        {
                            sem16Options1.Visible = false;

                            mucOptions1.Visible = false;
                            datenbankOptions1.Visible = true;

                            //database
                            datenbankOptions1.LgNr = LgNr;
                            // The database control receives the slot and Daten each time its entry
                            // is chosen, so a Daten value set after construction still reaches it.
                            datenbankOptions1.Daten = daten;



                            benutzerdefOptions1.Visible = false;
                            break;
                        }
                    case 3:
                        {
                            sem16Options1.Visible = false;

                            mucOptions1.Visible = false;
                            datenbankOptions1.Visible = false;
                            benutzerdefOptions1.Visible = true;
                            // ChosenLastgang is reassigned with the slot each time the
                            // user-defined entry is shown.
                            benutzerdefOptions1.ChosenLastgang = LgNr;
                            break;
                        }
                    default:
                        break;
                }
            }
            else
            {
                // Same assignment as above, shifted down by one because the MUC entry is absent.
                switch (selectedIndex)
                {
                    case 0:
                        {
                            sem16Options1.Visible = true;

                            mucOptions1.Visible = false;
                            datenbankOptions1.Visible = false;
                            benutzerdefOptions1.Visible = false;
                            break;
                        }
                    case 1:
                        {
                            sem16Options1.Visible = false;

                            mucOptions1.Visible = false;
                            datenbankOptions1.Visible = true;

                            //database
                            datenbankOptions1.LgNr = LgNr;
                            datenbankOptions1.Daten = daten;

                            benutzerdefOptions1.Visible = false;

                            break;
                        }
                    case 2:
                        {
                            sem16Options1.Visible = false;

                            mucOptions1.Visible = false;
                            datenbankOptions1.Visible = false;
                            benutzerdefOptions1.Visible = true;

                            //userDef
                            benutzerdefOptions1.ChosenLastgang = LgNr;

                            break;
                        }
                    default:
                        break;
                }
            }
        }


        //Leere methode. einmaliges hooken erwünscht
        private void mucOptions1_Load(object sender, EventArgs e)
        {

        }

      
        /// <summary>
        /// Runs when the form is first shown and repeats the SEM-only visibility, matching index 0
        /// in the combo box.
        /// </summary>
        private void ProfilHinzufuegen_Load(object sender, EventArgs e)
        {
            sem16Options1.Visible = true;
            mucOptions1.Visible = false;
            datenbankOptions1.Visible = false;
            benutzerdefOptions1.Visible = false;
        }

        //Window can be closed only when the cancelButton is activated. since the parent is locked its possible to close the window
        //otherwise (alt+f4). To struggle this if it was not pressed the task environment is terminated.
        private bool allowClosing()
        {
            // Only the SEM and MUC entries run readouts, so only they can block closing; the other
            // entries always return true.
            if (profilAuswahl.SelectedIndex == 0 || (profilAuswahl.SelectedIndex == 1 && withMUC))
            {
                //during a readout an abort button appears. Pressing this button shows a warning and if aswered with yes event next
                //case "readoutFinished()" the window will be closed
                if(readoutInProgress && !canceled)
                {
                    // Both answers keep the dialog open; Yes only marks the readout as cancelled,
                    // and the dialog closes later when errorOccurred or readoutCanceled sees the
                    // flag.
                    DialogResult result = MessageBox.Show(
                        Language.getString("profileAbortWarningText"),
                        Language.getString("profileAbortWarningHead"), 
                        MessageBoxButtons.YesNo);
                    if(result == DialogResult.Yes)
                    {
                        canceled = true;
                        return false;
                    }
                    else
                    {
                        return false;
                    }
                }
                // Value 2 tells a waiting readoutFinished that the user left without OK, so it
                // returns null for SEM or false for MUC. Example: cancel on the SEM entry with no
                // readout running sets 2, returns true and the dialog closes. After a confirmed
                // abort a later close also reaches here, because canceled is then true.
                buttonPressed = 2;
                return true;
            }
            else
            {
                return true;
            }

        }

        /// <summary>
        /// Every close path arrives here, including the window's close box; buttonPressed 1 means
        /// OK already decided, otherwise allowClosing decides and may show the abort warning.
        /// </summary>
        private void ProfilHinzufuegen_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (buttonPressed != 1 && !allowClosing())
            {
                e.Cancel = true;
            }
        }

        private void buttonAbbrechen_Click(object sender, EventArgs e)
        {
            // Close then passes through FormClosing, which calls allowClosing a second time.
            if (allowClosing())
            {
                Close();
            }
        }

        /// <summary>
        /// Handed to the database control when its entry is selected, so it should be set before
        /// the user chooses that entry.
        /// </summary>
        public EMCore.Daten Daten
        {
            get
            {
                return daten;
            }

            set
            {
                daten = value;
            }
        }

        /// <summary>
        /// The profile slot this dialog fills; forwarded to every controller call and to the
        /// database and user-defined controls.
        /// </summary>
        public int LgNr
        {
            get
            {
                return lgNr;
            }

            set
            {
                lgNr = value;
            }
        }

        public DatenbankOptions getDBOptions()
        {
            return datenbankOptions1;
        }

        private void sem16Options1_Load(object sender, EventArgs e)
        {
        }

        #region IControllerToView Members

        /// <summary>
        /// Results come back through semDetected; unlike the readouts, detection does not set
        /// readoutInProgress.
        /// </summary>
        public void semDetect()
        {
            Program.getController().semDetect(this);
        }

        /// <summary>
        /// Reads out the SEM. This method calls the Controller which reads out an SEM and returns its data
        /// while executing this asynchonously. During readout all components are deactivated to guarantee
        /// further readouts or other interactions.
        /// </summary>
        /// <param name="serialNumber">the serialnumber of the sem</param>
        public void semReadout(string serialNumber)
        {
            // Set before the controller call, so a close attempt during the readout asks before
            // aborting.
            readoutInProgress = true;
            HEMController.IViewToController viewToController = Program.getController();
            HEMModel.IControllerToModel controllerToModel = (HEMModel.IControllerToModel)Program.getModel();
            viewToController.semReadout(serialNumber, this, controllerToModel, LgNr);
        }

        public void mucDetect(string ipAddress, string password)
        {
            // Marks the detection as a running readout; mucDetected or errorOccurred clears the
            // flag again.
            readoutInProgress = true;
            Program.getController().mucDetect(ipAddress,password, this);
        }

        public void mucReadout( string ipAddress, 
                                string password, 
                                int profileIndex, 
                                DateTime startTime, 
                                DateTime endTime)
        {
            readoutInProgress = true;
            HEMController.IViewToController viewToController = Program.getController();
            HEMModel.IControllerToModel controllerToModel = (HEMModel.IControllerToModel)Program.getModel();
            // This form goes to the controller as the view, together with the slot LgNr.
            viewToController.mucReadout(ipAddress, password, profileIndex, startTime, endTime, this, controllerToModel, LgNr);
        }

        /// <summary>
        /// Codes 1, 2 and 6 reset the MUC control, codes 3, 4, 5 and 7 reset the SEM control, and
        /// other codes are ignored. Each handled code clears readoutInProgress, so a later close no
        /// longer warns. After a confirmed abort no message is shown; readoutCanceled closes the
        /// dialog instead.
        /// </summary>
        public void errorOccurred(int errorCode)
        {
            if (!canceled)
            {
                switch (errorCode)
                {

                    case 1:
                        readoutInProgress = false;
                        MessageBox.Show(
                            Language.getString("mucErrorNetworkMessage"),
                            Language.getString("mucErrorNetworkHead"));
                        this.Invoke(mucOptions1.errorOccurredDelegate);
                        break;
                    case 2:
                        readoutInProgress = false;
                        MessageBox.Show(
                            Language.getString("mucErrorPasswordMessage"),
                            Language.getString("mucErrorPasswordHead"));
                        this.Invoke(mucOptions1.errorOccurredDelegate);
                        break;
                    case 3:
                        readoutInProgress = false;
                        MessageBox.Show(
                            Language.getString("semNotFoundText"),
                            Language.getString("semNotFoundHead"));
                        this.Invoke(sem16Options1.errorOccurredDelegate);
                        break;
                    case 4:
                        readoutInProgress = false;
                        MessageBox.Show(
                            Language.getString("semConnectionErrorMessage") + "\n"
                            + Language.getString("semConnectionErrorInstruction1") + "\n"
                            + Language.getString("semConnectionErrorInstruction2") + "\n"
                            + Language.getString("semConnectionErrorInstruction3") + "\n",
                            Language.getString("semConnectionErrorHead"));
                        this.Invoke(sem16Options1.errorOccurredDelegate);
                        break;
                    // Shows the same connection message as code 4.
                    case 5:
                        readoutInProgress = false;
                        MessageBox.Show(
                            Language.getString("semConnectionErrorMessage") + "\n"
                            + Language.getString("semConnectionErrorInstruction1") + "\n"
                            + Language.getString("semConnectionErrorInstruction2") + "\n"
                            + Language.getString("semConnectionErrorInstruction3") + "\n",
                            Language.getString("semConnectionErrorHead"));
                        this.Invoke(sem16Options1.errorOccurredDelegate);
                        break;
                    case 6:
                        readoutInProgress = false;
                        MessageBox.Show(
                            Language.getString("mucErrorEmptyMessage"),
                            Language.getString("mucErrorEmptyHead"));
                        this.Invoke(mucOptions1.errorOccurredDelegate);
                        break;
                    case 7:
                        readoutInProgress = false;
                        MessageBox.Show(
                            Language.getString("semErrorEmptyMessage"),
                            Language.getString("semErrorEmptyHead"));
                        this.Invoke(sem16Options1.errorOccurredDelegate);
                        break;
                        
                    default:
                        break;
                }
            }
            else
            {
                readoutCanceled(true);
            }
        }

        /// <summary>
        /// Routes progress to the readout control of the cached selection; Invoke runs the update
        /// on the UI thread and waits for it. For the database and user-defined entries the value
        /// is dropped.
        /// </summary>
        public void progressChanged(int progress)
        {
            if(selectedIndex == 0)
            {
                this.Invoke(sem16Options1.progressChangedDelegate,new object[] {progress});
            }
            else if(selectedIndex == 1 && withMUC)
            {
                this.Invoke(mucOptions1.progressChangedDelegate, new object[] { progress });
            }
        }

        /// <summary>
        /// Hands the data to the matching control, then blocks the calling thread in 20 ms steps
        /// until buttonPressed leaves 0. Only UI handlers set that field, so a call on the UI
        /// thread would never return. SEM returns the selected profile part on OK and null
        /// otherwise; MUC returns whether OK was pressed; other selections return true at once.
        /// </summary>
        public object readoutFinished(object data)
        {
            if (selectedIndex == 0)
            {
                readoutInProgress = false;
                sem16Options1.readoutFinished(data);
                while (buttonPressed == 0)
                {
                    System.Threading.Thread.Sleep(20);
                }
                if (buttonPressed == 1)
                {
                    return sem16Options1.selectedProfilePart;
                }
                else
                {
                    return null;
                }
            }
            else if (selectedIndex == 1 && withMUC)
            {

                readoutInProgress = false;
                mucOptions1.readoutFinished(true);
                while (buttonPressed == 0)
                {
                    System.Threading.Thread.Sleep(20);
                }

                return (buttonPressed == 1);
                
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// With true the dialog closes on the UI thread through closeWindowDelegate; false does
        /// nothing. The parameter hides the field of the same name. When reached from errorOccurred
        /// the field is already true, so allowClosing lets this close through.
        /// </summary>
        public void readoutCanceled(bool canceled)
        {
            if(canceled)
            {
                this.Invoke(this.closeWindowDelegate);
            }
        }                                

        #endregion

        #region CloseWindow Members

        public delegate void CloseWindowDelegate();

        public void closeWindow()
        {
            this.Close();
        }

        #endregion

        #region HEMController.IControllerToView Members

        public void semDetected(string[] serialNumbers)
        {
            // hasInvoked ends the loop after the first successful call, so the SEM control gets
            // the serial numbers once.
            bool hasInvoked = false;

            //this keeps trying to invoke until it actually succeeds.  there are two possiblities for
            //failint to invoke: 1. when the user is frantically mushing buttons on the view, and 2. 
            //when the thread isn't running no longer works because the form has been closed.
            //of the two, number 2 is the most troublesome. While this looks weird, easy way around
            //the exception in number 2 and is actually safely.
            do
            {
                try
                {
                    this.Invoke(sem16Options1.semsDetectedDelegate, new object[] { serialNumbers });
                    hasInvoked = true;
                }
                catch (InvalidOperationException)
                {
                    //expected behavior, do nothing and just retry next time; a disposed form
                    //takes no result any more.
                    if (IsDisposed) break;
                }
            } while (!hasInvoked);
         }

        public void mucDetected(MucProtocol.MucValues mucValues)
        {
            // Clears the flag set by mucDetect before handing the detected values to the MUC
            // control on the UI thread.
            readoutInProgress = false;
            this.Invoke(mucOptions1.mucDetectedDelegate, new object[] { mucValues });
        }

        /// <summary>
        /// Lets the controller learn that the user confirmed the abort warning.
        /// </summary>
        public bool isCanceled()
        {
            return canceled;
        }

        #endregion
    }
}
