/*
 * Edits a working copy of the time history functions held by a SoilSpringTimeHistoryInputLayout,
 * with a list box of names and one text box bound to the selected function's text. On load, each
 * source entry's used flag, name and function text are copied into m_lstTimeHistoryFunctions, and
 * the names go into the bound functionNames collection at the same indexes. When the selection
 * changes, the edited text is saved to the previously shown entry before the new entry's text is
 * shown. Add, delete and rename keep the working list and the name collection in step. OK rejects
 * duplicate names, saves the current text and hands the working list back to the layout, while
 * Cancel drops it.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace DormeRex
{
    public partial class TimeHistoryFunctions : Window
    {
        /// <summary>
        /// Bound as the DataContext; its Function holds the text of the entry at
        /// m_intPreviousTimeHistoryFunctionIndex while the user edits it.
        /// </summary>
        public TimeHistoryFunctionsData timeHistoryFunctionsData;
        /// <summary>
        /// Source and destination of the functions, so it must be set before the window loads;
        /// Window_Loaded reads it and OK replaces its list.
        /// </summary>
        public SoilSpringTimeHistoryInputLayout soilSpringTimeHistoryInputLayout;
        public DormeRexDoc msbDoc;
        public DormeRexMainWindow dormerex;
        /// <summary>
        /// Stays false until Window_Loaded finishes, so selection and button handlers ignore events
        /// raised while the list is being filled.
        /// </summary>
        bool m_blLoaded;
        /// <summary>
        /// Records each rename as an old/new name pair.
        /// </summary>
        List<NAME> lstNames;

        /// <summary>
        /// Time History Functions
        /// </summary>
        public List<TIMEHISTORYFUNCTION> m_lstTimeHistoryFunctions;
        /// <summary>
        /// Index of the entry whose text is in the bound Function, so a selection change knows
        /// where to save edits before loading the next entry.
        /// </summary>
        public int m_intPreviousTimeHistoryFunctionIndex;
        public TimeHistoryFunctions()
        {
            InitializeComponent();

            timeHistoryFunctionsData = new TimeHistoryFunctionsData();
            // One row of four zeros, matching the four values per row (time plus three
            // displacements) that the info text asks for.
            timeHistoryFunctionsData.Function = "0 0 0 0";
            timeHistoryFunctionsData.functionNames = new System.Collections.ObjectModel.ObservableCollection<string>();
            this.DataContext = timeHistoryFunctionsData;

            lstNames = new List<NAME>();

            m_lstTimeHistoryFunctions = new List<TIMEHISTORYFUNCTION>();
            m_blLoaded = false;
        }


        #region Click
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // When the model is locked, the dialog still opens and allows edits, but they cannot
            // be saved.
            btnOK.IsEnabled = !msbDoc.m_blModelLocked;

            // Time History Functions
            {
                m_lstTimeHistoryFunctions.Clear();

                for (int i = 0; i < soilSpringTimeHistoryInputLayout.m_lstTimeHistoryFunctions.Count; i++)
                {
                    // New objects are built so edits stay inside this window until OK; Cancel
                    // leaves the layout's list untouched.
                    m_lstTimeHistoryFunctions.Add(new TIMEHISTORYFUNCTION
                    {
                        m_blBeingUsed = soilSpringTimeHistoryInputLayout.m_lstTimeHistoryFunctions[i].m_blBeingUsed,
                        m_strName = soilSpringTimeHistoryInputLayout.m_lstTimeHistoryFunctions[i].m_strName,
                        Function = soilSpringTimeHistoryInputLayout.m_lstTimeHistoryFunctions[i].Function
                    });
                }

                // Select the first one
                m_intPreviousTimeHistoryFunctionIndex = 0;
                lbxTimeHistoryFunctionNames.Focus();

                for (int i = 0; i < m_lstTimeHistoryFunctions.Count; i++)
                {
                    timeHistoryFunctionsData.functionNames.Add(m_lstTimeHistoryFunctions[i].m_strName);
                }

                // The SelectionChanged handler returns early here because m_blLoaded is still
                // false, so the first entry's text is loaded explicitly below. The source list
                // must hold at least one function, since index 0 is read for the header.
                lbxTimeHistoryFunctionNames.SelectedIndex = 0;
                grpTimeHistoryInputProp.Header = "Time History Function: " + timeHistoryFunctionsData.functionNames[0];

                {
                    int iSelectedIndex = 0;
                    ListToData(iSelectedIndex);
                }

                txtInfo.Text = "Please enter below 4 values for each row \n(Time plus 3 displacement values in meters)";
                // With m_intUnit equal to 1 the prompt names inches instead of meters.
                if (msbDoc.m_intUnit == 1)
                {
                    txtInfo.Text = "Please enter below 4 values for each row \n(Time plus 3 displacement values in inches)";
                }
            }

            m_blLoaded = true;
        }


        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            if (!timeHistoryFunctionsData.Valid || !CheckValid())
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            
            // Time History Functions
            {
                // Names are trimmed and upper-cased first, so "abc" and " ABC" count as
                // duplicates.
                string[] strName = new string[timeHistoryFunctionsData.functionNames.Count];

                for (int i = 0; i < timeHistoryFunctionsData.functionNames.Count; i++)
                {
                    strName[i] = timeHistoryFunctionsData.functionNames[i].Trim().ToUpper();
                }

                if(!msbDoc.CheckUniqueness(strName))
                {
                    MessageBox.Show("Duplicated function names entered! Please make sure you use unique function names (case insensitive).", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }

                UItoData();
                // Text edits are saved only when the selection moves, so the entry still selected
                // is saved here before the list is handed over.
                DataToList(lbxTimeHistoryFunctionNames.SelectedIndex);

                // The layout receives this window's list itself, not a further copy.
                soilSpringTimeHistoryInputLayout.m_lstTimeHistoryFunctions = m_lstTimeHistoryFunctions;
            }

            this.DialogResult = true;
            this.Close();
        }


        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        #endregion

        #region Functions

        private bool CheckValid()
        {
            return true;
        }

        private void UItoData()
        {

        }

        /// <summary>
        /// Out-of-range indexes, such as -1 when nothing is selected, leave the bound text
        /// unchanged.
        /// </summary>
        private void ListToData(int i)
        {
            if (i < 0 || i >= m_lstTimeHistoryFunctions.Count)
            {
                return;
            }

            timeHistoryFunctionsData.Function = m_lstTimeHistoryFunctions[i].Function;

        }

        /// <summary>
        /// Writes the bound text back into the entry at i; out-of-range indexes are ignored.
        /// </summary>
        private void DataToList(int i)
        {
            if (i < 0 || i >= m_lstTimeHistoryFunctions.Count)
            {
                return;
            }

            m_lstTimeHistoryFunctions[i].Function = timeHistoryFunctionsData.Function;
        }


        private void lbxTimeHistoryFunctionNames_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!m_blLoaded)
            {
                return;
            }

            if (lbxTimeHistoryFunctionNames.SelectedIndex < 0 || lbxTimeHistoryFunctionNames.SelectedIndex >= m_lstTimeHistoryFunctions.Count)
            {
                return;
            }

            grpTimeHistoryInputProp.Header = "Time History Function: " + timeHistoryFunctionsData.functionNames[lbxTimeHistoryFunctionNames.SelectedIndex];

            // The previous entry must be saved before the new one is loaded: in the reverse order,
            // the new entry's text would overwrite the previous entry and that entry's edits would
            // be lost.
            DataToList(m_intPreviousTimeHistoryFunctionIndex);
            ListToData(lbxTimeHistoryFunctionNames.SelectedIndex);

            m_intPreviousTimeHistoryFunctionIndex = lbxTimeHistoryFunctionNames.SelectedIndex;
        }

        #endregion

        #region Adding or Removing or Changing Names

        private void btnAddTimeHistoryFunction_Click(object sender, RoutedEventArgs e)
        {
            if (!m_blLoaded)
            {
                return;
            }

            // Check valid
            if (!CheckValid())
            {
                MessageBox.Show("Invalid input! Please correct your input before adding a new function.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }


            // Add
            int iCount = timeHistoryFunctionsData.functionNames.Count;
            // With no selection, the copy goes after the last entry; for three functions, id
            // becomes 2 and the copy is inserted at index 3.
            int id = lbxTimeHistoryFunctionNames.SelectedIndex;
            if (id < 0 || id >= iCount) id = iCount - 1;

            // The copy takes the source's name plus " (2)", and its used flag keeps its default of
            // false. Copying the same entry twice gives equal names, which the uniqueness check on
            // OK rejects. Inserting after id leaves the selected and previous indexes on the same
            // entries.
            m_lstTimeHistoryFunctions.Insert(id + 1, new TIMEHISTORYFUNCTION
            {
                m_strName = string.Format("{0} (2)", m_lstTimeHistoryFunctions[id].m_strName),
                Function = m_lstTimeHistoryFunctions[id].Function
            });

            timeHistoryFunctionsData.functionNames.Insert(id + 1, m_lstTimeHistoryFunctions[id + 1].m_strName);

        }


        private void btnDeleteTimeHistoryFunction_Click(object sender, RoutedEventArgs e)
        {
            if (!m_blLoaded)
            {
                return;
            }

            // Check valid
            if (!CheckValid())
            {
                MessageBox.Show("Invalid input! Please correct your input before removing a function.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }


            // Check
            int iCount = timeHistoryFunctionsData.functionNames.Count;
            int id = lbxTimeHistoryFunctionNames.SelectedIndex;
            if (id < 0 || id >= iCount)
            {
                MessageBox.Show("Please choose a function.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            // Index 0 can never be deleted, so deleting never empties the list.
            if (id == 0)
            {
                MessageBox.Show("Cannot remove the first item!", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }


            // Entries flagged as used elsewhere cannot be deleted.
            if (m_lstTimeHistoryFunctions[id].m_blBeingUsed)
            {
                MessageBox.Show("Cannot remove! This function is being used.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }


            // Remove
            if (MessageBoxResult.Yes == MessageBox.Show(string.Format("Are you sure you want to delete Function '{0}'?", timeHistoryFunctionsData.functionNames[id]),
                "DormeRex", MessageBoxButton.YesNo, MessageBoxImage.Question))
            {
                // Both collections are shortened at the same index so their positions stay
                // aligned.
                timeHistoryFunctionsData.functionNames.RemoveAt(id);
                m_lstTimeHistoryFunctions.RemoveAt(id);

                iCount = timeHistoryFunctionsData.functionNames.Count;
                int i = 0;
                // The entry that moved into the deleted slot is shown next, or the new last entry
                // if the last one was deleted: deleting index 1 of 4 picks 1, deleting index 3 of
                // 4 picks 2.
                if (id <= (iCount - 1)) i = id;
                else if (id > (iCount - 1)) i = id - 1;
                if (i < 0) i = 0;
                // The deleted entry's unsaved text is discarded; the previous index is set before
                // selecting so a later save lands on the entry now shown.
                ListToData(i);
                m_intPreviousTimeHistoryFunctionIndex = i;
                lbxTimeHistoryFunctionNames.SelectedIndex = i;
            }
        }


        private void btnChangeTimeHistoryFunctionName_Click(object sender, RoutedEventArgs e)
        {
            if (!m_blLoaded)
            {
                return;
            }

            // Check valid
            if (!CheckValid())
            {
                MessageBox.Show("Invalid input! Please correct your input before changing a function name.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }


            // Change name
            int id = lbxTimeHistoryFunctionNames.SelectedIndex;
            if (id < 0 || id >= m_lstTimeHistoryFunctions.Count)
            {
                return;
            }

            ChangeName changeName = new ChangeName();
            changeName.m_strName = m_lstTimeHistoryFunctions[id].m_strName;
            changeName.Owner = this;

            // Renames are not checked for uniqueness here; duplicates are caught only when OK is
            // pressed.
            if (changeName.ShowDialog() == true)
            {
                lstNames.Add(new NAME
                {
                    OldName = m_lstTimeHistoryFunctions[id].m_strName,
                    NewName = changeName.m_strName
                });

                m_lstTimeHistoryFunctions[id].m_strName = changeName.m_strName;
                timeHistoryFunctionsData.functionNames[id] = changeName.m_strName;
                // The entry is selected again, as replacing the bound item can drop the list box
                // selection.
                lbxTimeHistoryFunctionNames.SelectedIndex = id;
            }
        }
        #endregion
    }

    /// <summary>
    /// View model for the dialog; its setters raise PropertyChanged so bound controls refresh when
    /// code assigns Function, for example in ListToData.
    /// </summary>
    public class TimeHistoryFunctionsData : System.ComponentModel.INotifyPropertyChanged
    {
        private string m_strFunction;
        private System.Collections.ObjectModel.ObservableCollection<string> m_lstFunctionNames;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public string Function
        {
            get { return m_strFunction; }
            set { m_strFunction = value; OnPropertyChanged("Function"); }
        }

        public System.Collections.ObjectModel.ObservableCollection<string> functionNames
        {
            get { return m_lstFunctionNames; }
            set { m_lstFunctionNames = value; OnPropertyChanged("functionNames"); }
        }

        public bool Valid
        {
            // Only a null function text counts as invalid; the text's contents are not checked.
            get { return (m_strFunction != null); }
        }

        private void OnPropertyChanged(string propertyName)
        {
            // Copying the handler to a local first means an unsubscribe between the null check and
            // the call cannot cause a null invocation.
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
