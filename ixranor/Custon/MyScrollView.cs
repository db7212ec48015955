/*
 * A horizontal scroll view that builds its own content: each change of ItemsSource or ItemTemplate
 * rebuilds a row of views, one per item, made from the template and bound to that item. With Sound
 * set, every Scrolled event plays the scroll sound through IAudio, passing the app's MusicOn flag.
 */
using System.Collections;
using Xamarin.Forms;

namespace ixranor.Custon
{
    /// <summary>
    /// A horizontal list: one item from ItemTemplate for each element of ItemsSource. With Sound,
    /// scrolling plays the scroll sound.
    /// </summary>
    public class MyScrollView : ScrollView
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(MyScrollView),
            propertyChanged: (view, oldValue, newValue) => ((MyScrollView)view).CriarItens());

        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(MyScrollView),
            propertyChanged: (view, oldValue, newValue) => ((MyScrollView)view).CriarItens());

        public static readonly BindableProperty SoundProperty = BindableProperty.Create(nameof(Sound), typeof(bool), typeof(MyScrollView), false);

        public MyScrollView()
        {
            Orientation = ScrollOrientation.Horizontal;
            Scrolled += (sender, e) =>
            {
                if (Sound)
                    DependencyService.Get<IAudio>().PlayAudioFile(Constants.onScrollSound, ((App)Application.Current).MusicOn);
            };
        }

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        public bool Sound
        {
            get => (bool)GetValue(SoundProperty);
            set => SetValue(SoundProperty, value);
        }

        /// <summary>
        /// Always starts from a new stack, dropping the old views; with either property null, the
        /// content is an empty stack. The source is read once, so items added to the same
        /// collection appear only when ItemsSource is set again.
        /// </summary>
        void CriarItens()
        {
            var itens = new StackLayout { Orientation = StackOrientation.Horizontal };
            if (ItemsSource != null && ItemTemplate != null)
            {
                foreach (var item in ItemsSource)
                {
                    // The template must produce a View itself, not a cell, or this cast throws.
                    var view = (View)ItemTemplate.CreateContent();
                    view.BindingContext = item;
                    itens.Children.Add(view);
                }
            }
            Content = itens;
        }
    }
}
