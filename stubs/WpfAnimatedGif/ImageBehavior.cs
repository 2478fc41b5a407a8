// Stand-in for WpfAnimatedGif.ImageBehavior (WpfAnimatedGif, not served by the registry): shows a GIF
// in an Image and plays its frames, composed as the GIF's offsets, delays and disposal say.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace WpfAnimatedGif
{
    public static class ImageBehavior
    {
        /// <summary>
        /// Shows value in the image. A BitmapImage from a URI or stream holding a GIF of more than
        /// one frame is animated, repeating forever; anything else is just shown. A GIF still
        /// downloading is animated once it has arrived.
        /// </summary>
        public static void SetAnimatedSource(Image obj, ImageSource value)
        {
            obj.BeginAnimation(Image.SourceProperty, null);
            obj.Source = value;
            if (!(value is BitmapImage bitmap))
                return;
            BitmapDecoder decoder;
            try
            {
                if (bitmap.StreamSource != null)
                {
                    if (bitmap.StreamSource.CanSeek)
                        bitmap.StreamSource.Position = 0;
                    decoder = BitmapDecoder.Create(bitmap.StreamSource, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
                }
                else if (bitmap.UriSource != null)
                {
                    Uri uri = bitmap.UriSource;
                    if (!uri.IsAbsoluteUri && bitmap.BaseUri != null)
                        uri = new Uri(bitmap.BaseUri, uri);
                    decoder = BitmapDecoder.Create(uri, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
                }
                else
                    return;
            }
            catch (Exception)
            {
                return;
            }
            if (decoder.IsDownloading)
                decoder.DownloadCompleted += (s, e) => Animate(obj, value, decoder);
            else
                Animate(obj, value, decoder);
        }

        private static void Animate(Image obj, ImageSource value, BitmapDecoder decoder)
        {
            // The image may have been given another source while the GIF was downloading.
            if (obj.Source != value || !(decoder is GifBitmapDecoder) || decoder.Frames.Count < 2)
                return;
            BitmapFrame first = decoder.Frames[0];
            int width = Query(decoder.Metadata, "/logscrdesc/Width", first.PixelWidth);
            int height = Query(decoder.Metadata, "/logscrdesc/Height", first.PixelHeight);
            var full = new Rect(0, 0, width, height);
            var animation = new ObjectAnimationUsingKeyFrames { RepeatBehavior = RepeatBehavior.Forever };
            TimeSpan time = TimeSpan.Zero;
            ImageSource background = null;
            foreach (BitmapFrame frame in decoder.Frames)
            {
                var metadata = frame.Metadata as BitmapMetadata;
                var area = new Rect(Query(metadata, "/imgdesc/Left", 0), Query(metadata, "/imgdesc/Top", 0), frame.PixelWidth, frame.PixelHeight);
                var visual = new DrawingVisual();
                using (DrawingContext dc = visual.RenderOpen())
                {
                    if (background != null)
                        dc.DrawImage(background, full);
                    dc.DrawImage(frame, area);
                }
                var composed = Render(visual, width, height);
                animation.KeyFrames.Add(new DiscreteObjectKeyFrame(composed, KeyTime.FromTimeSpan(time)));
                // The delay is in hundredths of a second; 0 plays as 100 ms, as browsers do.
                int delay = Query(metadata, "/grctlext/Delay", 10);
                time += TimeSpan.FromMilliseconds(delay > 0 ? delay * 10 : 100);
                switch (Query(metadata, "/grctlext/Disposal", 0))
                {
                    case 2:
                        // Restore to background: the frame's area is cleared for the next frame.
                        var cleared = new DrawingVisual();
                        using (DrawingContext dc = cleared.RenderOpen())
                        {
                            dc.PushClip(new CombinedGeometry(GeometryCombineMode.Exclude, new RectangleGeometry(full), new RectangleGeometry(area)));
                            dc.DrawImage(composed, full);
                            dc.Pop();
                        }
                        background = Render(cleared, width, height);
                        break;
                    case 3:
                        // Restore to previous: the next frame draws on what was there before this one.
                        break;
                    default:
                        background = composed;
                        break;
                }
            }
            animation.Duration = time;
            animation.Freeze();
            obj.BeginAnimation(Image.SourceProperty, animation);
        }

        private static BitmapSource Render(Visual visual, int width, int height)
        {
            var target = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Pbgra32);
            target.Render(visual);
            target.Freeze();
            return target;
        }

        private static int Query(ImageMetadata metadata, string query, int fallback)
        {
            try
            {
                if (metadata is BitmapMetadata bitmap_metadata && bitmap_metadata.GetQuery(query) is object value)
                    return Convert.ToInt32(value);
            }
            catch (Exception)
            {
            }
            return fallback;
        }
    }
}
