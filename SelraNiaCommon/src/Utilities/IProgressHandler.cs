using System;
using System.Globalization;
using System.Windows.Forms;

namespace SelraNia.Common.Utilities
{
    /// <summary>
    /// Called when the user stops or cancels a long operation from its progress window.
    /// </summary>
    public delegate void Interrupter();

    /// <summary>
    /// A progress window for a long operation. Stop asks to end early and keep what was done,
    /// Cancel asks to end and drop it; Ready fires once the window can take updates.
    /// </summary>
    public interface IProgressHandler : IDisposable
    {
        event Interrupter Stop;

        event Interrupter Cancel;

        event EventHandler Ready;

        /// <summary>
        /// True once the window is shown and can take updates.
        /// </summary>
        bool IsReady { get; }

        bool IsDisposed { get; }

        /// <summary>
        /// The progress window, as owner for message boxes shown meanwhile.
        /// </summary>
        IWin32Window Window { get; }

        /// <summary>
        /// Culture of the thread that shows the window.
        /// </summary>
        CultureInfo CurrentCulture { get; set; }

        CultureInfo CurrentUICulture { get; set; }

        void Show();

        void ShowModal();

        /// <summary>
        /// Shows the window without its details part.
        /// </summary>
        void SetCompactMode();

        /// <summary>
        /// Sets the number of steps; showCount writes "n of maximum" beside the bar.
        /// </summary>
        void SetMaximum(int maximum, bool showCount);

        void SetProgress(int value);

        /// <summary>
        /// Moves the bar one step on.
        /// </summary>
        void Increment();
    }
}
