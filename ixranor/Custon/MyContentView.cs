using Xamarin.Forms;

namespace ixranor.Custon
{
    /// <summary>
    /// A ContentView whose platform renderer clips it to rounded corners of CornerRadius dp.
    /// </summary>
    public class MyContentView : ContentView
    {
        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(nameof(CornerRadius), typeof(float), typeof(MyContentView), 0f);

        public float CornerRadius
        {
            get => (float)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }
    }
}
