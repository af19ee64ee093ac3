/*
 * Declares ExecuteKeyTip, one parameterless method that implementing controls must provide.
 */
namespace Drarinia.Client.Controls.Controls
{
    public interface IKeyTipControl
    {
        void ExecuteKeyTip();
    }
}
