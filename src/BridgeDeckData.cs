/*
 * Holds deck section properties as strings plus the list of deck names, raising PropertyChanged
 * with each property's name whenever a setter runs. Valid only reports whether all eight property
 * strings have been assigned; it does not parse them.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace DormeRex
{
    public class BridgeDeckData : INotifyPropertyChanged
    {
        private string m_strYoungsModulus;
        private string m_strShearModulus;
        private string m_strUnitWeight;
        private string m_strCrossSectionArea;
        private string m_strHoriMomentOfInertia;
        private string m_strVertMomentOfInertia;
        private string m_strTorsionConstant;
        private string m_strWeightPerUnitLength;
        /// <summary>
        /// Replacing the collection raises deckNames; adding to or removing from the existing
        /// collection is reported by ObservableCollection itself.
        /// </summary>
        private ObservableCollection<string> m_lstDeckNames;

        public event PropertyChangedEventHandler PropertyChanged;

        public string YoungsModulus
        {
            get { return m_strYoungsModulus; }
            set { m_strYoungsModulus = value; OnPropertyChanged("YoungsModulus"); }
        }

        public string ShearModulus
        {
            get { return m_strShearModulus; }
            set { m_strShearModulus = value; OnPropertyChanged("ShearModulus"); }
        }

        public string UnitWeight
        {
            get { return m_strUnitWeight; }
            set { m_strUnitWeight = value; OnPropertyChanged("UnitWeight"); }
        }

        public string CrossSectionArea
        {
            get { return m_strCrossSectionArea; }
            set { m_strCrossSectionArea = value; OnPropertyChanged("CrossSectionArea"); }
        }

        public string HoriMomentOfInertia
        {
            get { return m_strHoriMomentOfInertia; }
            set { m_strHoriMomentOfInertia = value; OnPropertyChanged("HoriMomentOfInertia"); }
        }

        public string VertMomentOfInertia
        {
            get { return m_strVertMomentOfInertia; }
            set { m_strVertMomentOfInertia = value; OnPropertyChanged("VertMomentOfInertia"); }
        }

        public string TorsionConstant
        {
            get { return m_strTorsionConstant; }
            set { m_strTorsionConstant = value; OnPropertyChanged("TorsionConstant"); }
        }

        public string WeightPerUnitLength
        {
            get { return m_strWeightPerUnitLength; }
            set { m_strWeightPerUnitLength = value; OnPropertyChanged("WeightPerUnitLength"); }
        }

        /// <summary>
        /// The notification string must match this lower-case name exactly for bindings to refresh.
        /// </summary>
        public ObservableCollection<string> deckNames
        {
            get { return m_lstDeckNames; }
            set { m_lstDeckNames = value; OnPropertyChanged("deckNames"); }
        }

        /// <summary>
        /// True once each of the eight strings is non-null; an empty string or non-numeric text
        /// still counts, so callers must parse separately, and deckNames is not checked. No
        /// notification is raised for Valid, so a binding to it does not refresh when a property is
        /// set.
        /// </summary>
        public bool Valid
        {
            get
            {
                return (m_strYoungsModulus != null)
                    && (m_strShearModulus != null)
                    && (m_strUnitWeight != null)
                    && (m_strCrossSectionArea != null)
                    && (m_strHoriMomentOfInertia != null)
                    && (m_strVertMomentOfInertia != null)
                    && (m_strTorsionConstant != null)
                    && (m_strWeightPerUnitLength != null);
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            // The handler is read once into a local so a subscriber leaving between the check and
            // the call cannot cause a null reference.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
