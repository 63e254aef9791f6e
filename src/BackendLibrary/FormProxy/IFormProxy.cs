/*
 * Declares a form element that exposes its Field and entered answer and can highlight a wrong
 * answer or take focus.
 */
using BackendLibrary.Backend.ModelFolder.Forms;
using BackendLibrary.Backend.ModelFolder.Questions;

namespace BackendLibrary.FormProxy
{
    public interface IFormProxy
    {
        void HightlightWrongAnswer();

        void SetFocusToAnswer();

        EnteredAnswer GetAnswer();

        Field GetField();
    }
}
