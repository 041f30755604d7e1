/*
 * Holds one history record: a stroke collection paired with the Operation describing the change,
 * with both set only by the constructor.
 */
using System.Windows.Ink;
using zgeDhnAXqBFnEO9F32p;

namespace BrileRa.History
{
    internal class InkHistoryEntry
    {
        private StrokeCollection strokes;
        private Operation changeType;

        public StrokeCollection Strokes
        {
            get { return strokes; }
            private set { strokes = value; }
        }

        public Operation ChangeType
        {
            get { return changeType; }
            private set { changeType = value; }
        }

        public InkHistoryEntry(StrokeCollection strokes, Operation changeType)
        {
            oVLOcDAcGEaqfqKvLHt.aHk3LcnVEE();
            // The collection reference is stored as given.
            Strokes = strokes;
            ChangeType = changeType;
        }
    }
}
