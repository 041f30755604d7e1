namespace BrileRa.History
{
    /// <summary>
    /// The kind of change an undo/redo step records: strokes added or removed.
    /// </summary>
    internal enum Operation
    {
        Insert,
        Delete
    }
}
