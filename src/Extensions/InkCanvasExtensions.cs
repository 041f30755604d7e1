/*
 * Extension helpers for a stack of ink history entries and for scaling a custom ink canvas. Scale
 * resizes strokes first and then the child text elements, so TextBlocks tied to a stroke are
 * placed from that stroke's already-scaled points.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using BrileRa.History;
using BrileRa.Controls;

namespace BrileRa.Extensions
{
    internal static class InkCanvasExtensions
    {
        internal static void PushEntry(this Stack<InkHistoryEntry> stack, InkHistoryEntry entry)
        {
            stack.Push(entry);
        }

        /// <summary>
        /// An empty stack yields null rather than throwing, so callers must check the result.
        /// </summary>
        internal static InkHistoryEntry PopEntry(this Stack<InkHistoryEntry> stack)
        {
            return stack.Count == 0 ? null : stack.Pop();
        }

        internal static void ClearEntries(this Stack<InkHistoryEntry> stack)
        {
            // A null stack is ignored.
            stack?.Clear();
        }

        /// <summary>
        /// Multiplies stroke thickness, point coordinates, text sizes and positions by factor; for
        /// example, factor 2 turns a point at (10, 5) into (20, 10) and a 12pt font into 24pt.
        /// </summary>
        internal static void Scale(this CustomInkCanvas canvas, double factor)
        {
            for (var i = 0; i < canvas.Strokes.Count; i++)
            {
                canvas.Strokes[i].DrawingAttributes.Width = canvas.Strokes[i].DrawingAttributes.Width * factor;
                canvas.Strokes[i].DrawingAttributes.Height = canvas.Strokes[i].DrawingAttributes.Height * factor;
                var stylusPointCollection = canvas.Strokes[i].StylusPoints;
                for (var j = 0; j < stylusPointCollection.Count; j++)
                {
                    // StylusPoint is a struct, so each point is replaced with a new one rather
                    // than edited in place; the pressure factor is carried over unchanged.
                    stylusPointCollection[j] = new StylusPoint
                    {
                        X = stylusPointCollection[j].X * factor,
                        Y = stylusPointCollection[j].Y * factor,
                        PressureFactor = stylusPointCollection[j].PressureFactor
                    };
                }
            }

            // TextBox children scale their own position and size, while TextBlock children may
            // instead follow a tag stroke.
            for (var i = 0; i < canvas.Children.Count; i++)
            {
                if (canvas.Children[i] is TextBox tb)
                {
                    tb.FontSize *= factor;
                    InkCanvas.SetLeft(tb, InkCanvas.GetLeft(tb) * factor);
                    InkCanvas.SetTop(tb, InkCanvas.GetTop(tb) * factor);
                    tb.Width = tb.Width * factor;
                    tb.Height = tb.Height * factor;
                    tb.TextAlignment = TextAlignment.Left;
                }

                if (!(canvas.Children[i] is TextBlock textBlock)) continue;
                textBlock.FontSize *= factor;
                // A TextBlock without a non-empty Stroke tag only has its font scaled.
                if (!(textBlock.Tag is Stroke stroke) || stroke.StylusPoints.Count <= 0) continue;
                InkCanvas.SetLeft(textBlock, stroke.StylusPoints.First().X);
                InkCanvas.SetTop(textBlock, stroke.StylusPoints.First().Y);
                // Size is the X and Y distance from the first to the third point of the scaled tag
                // stroke.
                textBlock.Width = stroke.StylusPoints[2].X - stroke.StylusPoints[0].X;
                textBlock.Height = stroke.StylusPoints[2].Y - stroke.StylusPoints[0].Y;
                textBlock.TextAlignment = TextAlignment.Left;
            }
        }
    }
}
