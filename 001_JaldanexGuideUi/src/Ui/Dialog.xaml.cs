using Jaldanex.Guide.Ui.Controls;

namespace Jaldanex.Guide.Ui.Ui
{
    /// <summary>
    /// Interaction logic for Dialog.xaml
    /// </summary>
    public partial class Dialog : BorderlessWindow
    {
        public Dialog()
        {
            // Loads Dialog.xaml, which adds nothing beyond the BorderlessWindow base.
            InitializeComponent();
        }
    }
}
