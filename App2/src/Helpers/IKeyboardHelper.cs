namespace App2.Helpers
{
    public interface IKeyboardHelper
    {
        void HideKeyboard();
    }
}
