/*
 * A hotspot action that carries a part string and a note id, both set once by the constructor and
 * read through getters; the reader builds it from SHOWNOTE actions.
 */
using M3DCLI;

namespace MIROVIA.SView.SViewExtension.HotSpot
{
    public class SHotSpotShowNoteAction : SHotSpotAction
    {
        private int noteID;
        private string part;

        public string GetPart()
        {
            return part;
        }

        public int GetNoteID()
        {
            return noteID;
        }

        public SHotSpotShowNoteAction(int id, string type, string part, int noteID)
        {
            this.id = id;
            this.type = type;
            this.part = part;
            this.noteID = noteID;
        }
    }
}
