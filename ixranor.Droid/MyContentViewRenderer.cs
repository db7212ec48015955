/*
 * Android renderer that clips a custom content view to a rounded rectangle. The corner radius is
 * read from the element once and converted from dips to pixels. Each size change rebuilds the
 * rounded path over the view's bounds, and drawing clips the canvas to that path before the view
 * and its children paint.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using ixranor.Droid;
using ixranor.Custon;

[assembly: ExportRenderer(typeof(MyContentView), typeof(MyContentViewRenderer))]

namespace ixranor.Droid
{
    public class MyContentViewRenderer : VisualElementRenderer<ContentView>
    {
        float _cornerRadius;
        RectF _bounds;
        Path _path;

        protected override void OnElementChanged(ElementChangedEventArgs<ContentView> e)
        {
            base.OnElementChanged(e);

            if (e.OldElement != null)
            {
                return;
            }

            MyContentView view = (MyContentView)Element;
            // Dips become pixels by screen density; for example, a CornerRadius of 10 on a
            // 2.0-density screen gives 20 pixels.
            _cornerRadius = TypedValue.ApplyDimension(ComplexUnitType.Dip, view.CornerRadius, Context.Resources.DisplayMetrics);
        }

        protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
            base.OnSizeChanged(w, h, oldw, oldh);
        
            if (w != oldw || h != oldh)
            {
                _bounds = new RectF(0, 0, w, h);
            }

            _path = new Path();
            _path.Reset();
            _path.AddRoundRect(_bounds, _cornerRadius, _cornerRadius, Path.Direction.Cw);
            _path.Close();

        }

        public override void Draw(Canvas canvas)
        {
            canvas.Save();
            canvas.ClipPath(_path);

            base.Draw(canvas);

            // Restoring the saved state keeps the rounded clip from affecting whatever is drawn
            // after this view.
            canvas.Restore();
        }
    }
}
