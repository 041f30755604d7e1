/*
 * Holds a MailboxType enum value as a bindable option, raising PropertyChanged when it is set; its
 * label is the inherited DisplayName.
 */
using BrileRa.Enums;

namespace BrileRa.Models
{
    public class MailboxOptionModel : BaseOptionModel
    {
        private MailboxType  mMailboxType;

        public MailboxType MailboxType
        {
            get { return mMailboxType; }
            set
            {
                mMailboxType = value;
                RaisePropertyChanged(() => MailboxType);
            }
        }
    }
}
