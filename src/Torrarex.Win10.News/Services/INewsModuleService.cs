/*
 * Contract through which the game and the news button drive the news module: Init starts it,
 * Destroy ends it, and InitFirstPosition and ShowPopUpFromPosition take the button's position.
 * Events report the page closing and the news turning active or inactive. The properties expose
 * that state and steer it, for example through LockShow and NewsErrorShouldAutoShow.
 */
using System;
using Windows.Foundation;
using Torrarex.Win10.News.Template;

namespace Torrarex.Win10.News.Services
{
    /// <summary>
    /// News module core functionality, as the game and the news button use it
    /// </summary>
    public interface INewsModuleService
    {
        event EventHandler<EventArgs> NewsClosed;

        event EventHandler<EventArgs> NewsActivated;

        event EventHandler<EventArgs> NewsDeActivated;

        bool NewsReceived { get; }

        bool NewsErrorShouldAutoShow { get; set; }

        bool LockShow { get; set; }

        string GameName { get; set; }

        string GameForumLink { get; set; }

        bool NewsIsActive { get; set; }

        bool IsNewMessage { get; set; }

        NewsPageVisualTemplate NewsPageVisual { get; }

        void Init();

        void OnResuming(object sender, object e);

        double GetButtonActualWidth();

        void ShowPopUpFromPosition(Point positionButton);

        void InitFirstPosition(Point positionButton);

        void Destroy();
    }
}
