// Stand-in for the finger-sized user interface library FatFingazUserInterface, written for this
// project from what its files use. It is not the original library.
using System.Collections.Generic;

namespace FatFingazUserInterface
{
    /// <summary>
    /// Buttons a MultipleChoiceMessageBox shows, top to bottom.
    /// </summary>
    public class ButtonsList : List<RoundedButton>
    {
    }
}
