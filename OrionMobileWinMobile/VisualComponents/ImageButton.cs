using System.Windows.Forms;

namespace VisualComponents
{
    /// <summary>
    /// Кнопка, лицом которой служит её фоновое изображение
    /// </summary>
    public class ImageButton : Control
    {
        public ImageButton()
        {
            BackgroundImageLayout = ImageLayout.Stretch;
        }
    }
}
