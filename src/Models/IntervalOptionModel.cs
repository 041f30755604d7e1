/*
 * Holds an integer interval as a bindable option, with a default of 5 and a factory that turns an
 * array of values into options.
 */
using GalaSoft.MvvmLight;
using BrileRa.Properties;
using System.Collections.ObjectModel;

namespace BrileRa.Models
{
    public class IntervalOptionModel : BaseOptionModel
    {
        private int mIntervalTime;

        public int IntervalTime
        {
            get { return mIntervalTime; }
            set
            {
                mIntervalTime = value;
                RaisePropertyChanged(() => IntervalTime);
            }
        }
        public static IntervalOptionModel CreateOptionModel()
        {
            // The label is "5" plus the localized Second resource text, unlike list items, whose
            // labels are only the number.
            return new IntervalOptionModel() { IntervalTime = 5, DisplayName = "5" + Properties.Languages.Language.Second };
        }
        /// <summary>
        /// Builds one option per array element in order, keeping duplicates; an empty array gives
        /// an empty collection, and a null array throws in the foreach.
        /// </summary>
        public static ObservableCollection<IntervalOptionModel> CreateOptionModels(int[] values)
        {
            var collection = new ObservableCollection<IntervalOptionModel>();
            foreach (var item in values)
            {
                collection.Add(new IntervalOptionModel() { IntervalTime = item, DisplayName = item.ToString() });
            }
            return collection;
        }
    }
}
