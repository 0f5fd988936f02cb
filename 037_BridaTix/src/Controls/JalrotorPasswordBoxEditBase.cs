/*
 * Password editor whose constructor raises the accepted input length to 65536 characters.
 */
using DevExpress.Xpf.Editors;

namespace BridaTix.Controls
{
    public class JalrotorPasswordBoxEditBase : PasswordBoxEdit
    {
        #region Constructors
        public JalrotorPasswordBoxEditBase()
        {
            this.MaxLength = 65536;
        }

        #endregion //Constructors
    }
}
