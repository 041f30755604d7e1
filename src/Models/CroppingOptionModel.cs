/*
 * Wraps a cropping mode as a bindable option labelled via ValueString, with factories for each
 * context's default and list. Two single defaults exist, Automatic for general use and
 * PageFlattening for books, and four lists differ in which modes they include. None and Automatic
 * head every list, while PageFlattening appears only in the book list.
 */
using BrileRa.Enums;
using BrileRa.Extension;
using System.Collections.ObjectModel;

namespace BrileRa.Models
{
    public class CroppingOptionModel : BaseOptionModel
    {
        private CroppingType mCropping;

        public CroppingType Cropping
        {
            get { return mCropping; }
            set
            {
                mCropping = value;
                RaisePropertyChanged(() => Cropping);
            }
        }

        public string DisplayName { get { return Cropping.ValueString(); } }

        /// <summary>
        /// Returns a new instance that keeps reference equality, so it never equals an item of a
        /// created list; find the match by comparing Cropping.
        /// </summary>
        public static CroppingOptionModel CreateOptionModel()
        {
            return new CroppingOptionModel() { Cropping = CroppingType.Automatic };
        }
        /// <summary>
        /// Book default; PageFlattening is offered in CreateBookOptionModels but not in the
        /// self-defined book list.
        /// </summary>
        public static CroppingOptionModel CreateBookOptionModel()
        {
            return new CroppingOptionModel() { Cropping = CroppingType.PageFlattening };
        }
        /// <summary>
        /// Five modes from None through SelfDefinedRectangle; this is the only list carrying
        /// AutomaticMulti.
        /// </summary>
        public static ObservableCollection<CroppingOptionModel> CreateOptionModels()
        {
            return new ObservableCollection<CroppingOptionModel>() {
            new CroppingOptionModel(){ Cropping = CroppingType.None},
            new CroppingOptionModel(){ Cropping = CroppingType.Automatic},
            new CroppingOptionModel(){ Cropping = CroppingType.AutomaticMulti},
            new CroppingOptionModel(){ Cropping = CroppingType.SelfDefined},
            new CroppingOptionModel(){ Cropping = CroppingType.SelfDefinedRectangle}};
        }
        public static ObservableCollection<CroppingOptionModel> CreateBookOptionModels()
        {
            return new ObservableCollection<CroppingOptionModel>() {
            new CroppingOptionModel(){ Cropping = CroppingType.None},
            new CroppingOptionModel(){ Cropping = CroppingType.Automatic},
            new CroppingOptionModel(){ Cropping = CroppingType.PageFlattening}};
        }
        /// <summary>
        /// Book list variant that swaps PageFlattening for both self-defined modes, giving four
        /// entries.
        /// </summary>
        public static ObservableCollection<CroppingOptionModel> CreateBookSelfDefinedOptionModels()
        {
            return new ObservableCollection<CroppingOptionModel>() {
            new CroppingOptionModel(){ Cropping = CroppingType.None},
            new CroppingOptionModel(){ Cropping = CroppingType.Automatic},
            new CroppingOptionModel(){ Cropping = CroppingType.SelfDefined},
            new CroppingOptionModel(){ Cropping = CroppingType.SelfDefinedRectangle}};
        }

        /// <summary>
        /// Three entries; of the self-defined modes only SelfDefinedRectangle is offered here.
        /// </summary>
        public static ObservableCollection<CroppingOptionModel> CreateUploadOptionModels()
        {
            return new ObservableCollection<CroppingOptionModel>() {
            new CroppingOptionModel(){ Cropping = CroppingType.None},
            new CroppingOptionModel(){ Cropping = CroppingType.Automatic},
            new CroppingOptionModel(){ Cropping = CroppingType.SelfDefinedRectangle}};
        }
    }
}
