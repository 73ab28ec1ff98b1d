/*
 * Defines an event delegate and an argument type that carries one text value, fixed at
 * construction.
 */
using Fenrito.TV.App.Models;

namespace Fenrito.TV.App.Controls
{
    public delegate void ChangeEventHandler(object source, ChangeEventArgs e);

    public class ChangeEventArgs : System.EventArgs
    {
        public ChangeEventArgs(string p_Text)
        {
            Text = p_Text;
        }

        public string Text { get; private set; }
    }
}
