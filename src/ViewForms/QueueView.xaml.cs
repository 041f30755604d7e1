/*
 * Code-behind for the queue user control, whose constructor does nothing beyond loading its XAML
 * markup.
 */
using GalaSoft.MvvmLight.Messaging;
using BrileRa.Models;
using System.Windows.Controls;

namespace BrileRa.ViewForms
{
    public partial class QueueView : UserControl
    {
        public QueueView()
        {
            InitializeComponent();
        }
    }
}
