/*
 * Describes one tutorial page and links it to neighbouring pages, forming a chain.
 */
using System.Drawing;

namespace BranoLix.Object
{
    public interface ITutorialPage
    {
        string TextFirstButton { get; }

        string TextSecondButton { get; }

        string Title { get; }

        string Description { get; }

        Image Image { get; }

        /// <summary>
        /// Settable, unlike NextPage, so the back link can be assigned later.
        /// </summary>
        ITutorialPage PreviousPage { get; set; }

        ITutorialPage NextPage { get; }
    }
}
