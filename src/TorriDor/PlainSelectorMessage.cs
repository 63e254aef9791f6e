/*
 * Message that lets the user pick one entry from a list of ILpSelectable objects;
 * PlainSelectorOption is a plain id and title pair for it. Next maps the title selected in the
 * frontend back to an id and passes it to the caller's action. SelectedObject resolves SelectedId
 * against the list.
 */
using System.Collections.Generic;
using System.Linq;
using BackendLibrary;
using BackendLibrary.Utils.i18n;

namespace TorriDor
{
    public class PlainSelectorMessage : Message
    {
        public List<ILpSelectable> Objects
        {
            get;
            set;
        }
        public PlainSelectorMessage(string text, List<ILpSelectable> objects, System.Action<int> action) : base(text, null, -1, 0)
        {
            Objects = objects;
            SetNegativeButton(I18N.CANCEL, null);
            SetPositiveButton(I18N.NEXT, () =>
            {
                // The frontend message must implement IMessageSelectAnswer; Objects is read at
                // click time, so a replaced list is the one searched.
                string answer = (FrontendMessage as IMessageSelectAnswer).GetSelectorAnswer();
                int selectedId = -1;
                // The first object with a matching title wins, so duplicate titles resolve to the
                // earliest one, and no match leaves -1.
                foreach (ILpSelectable lpSelectable in Objects.Where(obj => obj.GetTitle() == answer))
                {
                    selectedId = lpSelectable.GetId();
                    break;
                }
                action(selectedId);
            });
        }

        public int SelectedId
        {
            get;
            set;
        }

		public string SelectedText => SelectedObject?.GetTitle ();

        public override IMessage InitFrontendMessage ()
        {
            return LpBackend.Instance.Frontend.CreateMessageWithSelection (this);
        }

        /// <summary>
        /// The getter has a side effect: when no object has SelectedId, it resets SelectedId to the
        /// first object's id. Example: with ids 5 and 7 and SelectedId 0, it returns the id-5
        /// object and sets SelectedId to 5. An empty list throws at Objects[0].
        /// </summary>
        public ILpSelectable SelectedObject
        {
            get
            {
                foreach (ILpSelectable obj in Objects)
                {
                    if (obj.GetId() == SelectedId)
                    {
                        return obj;
                    }
                }
                SelectedId = Objects[0].GetId();
                return Objects[0];
            }
        }
    }

    public class PlainSelectorOption : ILpSelectable
    {
        private int Id;
        private string Value;
        public PlainSelectorOption(int index, string value)
        {
            Value = value;
            Id = index;
        }

        public int GetId()
        {
            return Id;
        }

        public string GetTitle()
        {
            return Value;
        }
    }
}
