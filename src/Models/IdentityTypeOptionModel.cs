/*
 * Holds an IdentityType enum value as a bindable option; its label is the inherited DisplayName,
 * set by the caller.
 */
using BrileRa.Enums;

namespace BrileRa.Models
{
    public class IdentityTypeOptionModel : BaseOptionModel
    {
        private IdentityType mIdentityType;

        public IdentityType IdentityType
        {
            get { return mIdentityType; }
            set
            {
                mIdentityType = value;
                RaisePropertyChanged(() => IdentityType);
            }
        }
    }
}
