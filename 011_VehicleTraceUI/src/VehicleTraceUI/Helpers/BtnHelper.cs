/*
 * Attached properties that let a button template show a text, a second text, and an image that
 * follows the button's enabled state. Setting Img hooks the button's IsEnabledChanged, and from
 * then on each change re-runs updEnabled. updEnabled writes two attached properties, TBrush and
 * ImgSrc, that a template can bind to. TBrush is tied to one of two brush resource keys, and
 * ImgSrc is loaded from a packed PNG whose file name gains a suffix when the button is disabled.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace VehicleTraceUI.Helpers
{
    class BtnHelper
    {
        /// <summary>
        /// Plain text slot with no change callback; nothing in this class reads it.
        /// </summary>
        public static readonly DependencyProperty TxtProperty =
            DependencyProperty.RegisterAttached("Txt", typeof(string), typeof(BtnHelper), new PropertyMetadata());

        public static object GetTxt(DependencyObject dependencyObject)
        {
            return dependencyObject.GetValue(TxtProperty);
        }

        public static void SetTxt(DependencyObject dependencyObject, object value)
        {
            dependencyObject.SetValue(TxtProperty, value);
        }

        // ------------

        public static readonly DependencyProperty Txt1Property =
            DependencyProperty.RegisterAttached("Txt1", typeof(string), typeof(BtnHelper), new PropertyMetadata());

        public static object GetTxt1(DependencyObject dependencyObject)
        {
            return dependencyObject.GetValue(Txt1Property);
        }

        public static void SetTxt1(DependencyObject dependencyObject, object value)
        {
            dependencyObject.SetValue(Txt1Property, value);
        }

        // ------------

        public static readonly DependencyProperty ImgProperty =
            DependencyProperty.RegisterAttached("Img", typeof(string), typeof(BtnHelper),
                new PropertyMetadata(onImgChanged));

        /// <summary>
        /// Subscribed only by onImgChanged, so a button with no Img set never gets its brush or
        /// image refreshed.
        /// </summary>
        private static void onEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            updEnabled(sender as ButtonBase);
        }

        private static void onImgChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ButtonBase btn = d as ButtonBase;
            if (btn != null)
            {
                // Removing before adding keeps a single subscription when Img is set more than
                // once on the same button.
                btn.IsEnabledChanged -= onEnabledChanged;
                btn.IsEnabledChanged += onEnabledChanged;
            }
            updEnabled(btn);
        }

        private const string TXT_BRUSH_KEY = "NormalBtnTextBrush";
        private const string DISABLED_TXT_BRUSH_KEY = "DisabledBtnTextBrush";
        private const string SOURCE = "pack://application:,,,/VehicleTraceUI;component/Resources/{0}{1}.png";
        private const string ENABLED_LABEL = "";
        private const string DISABLED_LABEL = "_disabled";

        private static void updEnabled(ButtonBase btn)
        {
            if (btn != null)
            {
                // A resource reference rather than a fixed value, so TBrush follows later changes
                // to the brush resource.
                btn.SetResourceReference(TBrushProperty,
                    btn.IsEnabled ? TXT_BRUSH_KEY : DISABLED_TXT_BRUSH_KEY);

                string source = GetImg(btn) as string;
                // E.g. Img "save" gives .../Resources/save.png when enabled and
                // .../Resources/save_disabled.png when disabled; a null Img skips loading and
                // clears ImgSrc.
                string resSource = (source == null) ? null : string.Format(SOURCE, source, btn.IsEnabled ? ENABLED_LABEL : DISABLED_LABEL);

                ImageSource imgSrc = null;
                if (!string.IsNullOrEmpty(resSource))
                {
                    try
                    {
                        TypeConverter tc = TypeDescriptor.GetConverter(typeof(ImageSource));
                        // A missing or unreadable image is swallowed below and leaves ImgSrc null.
                        imgSrc = tc.ConvertFrom(new Uri(resSource)) as ImageSource;
                    }
                    catch { }
                }
                btn.SetValue(ImgSrcProperty, imgSrc);
            }
        }

        public static object GetImg(DependencyObject dependencyObject)
        {
            return dependencyObject.GetValue(ImgProperty);
        }

        public static void SetImg(DependencyObject dependencyObject, object value)
        {
            dependencyObject.SetValue(ImgProperty, value);
        }

        public static readonly DependencyProperty TBrushProperty =
            DependencyProperty.RegisterAttached("TBrush", typeof(Brush), typeof(BtnHelper), new PropertyMetadata());

        public static readonly DependencyProperty ImgSrcProperty =
            DependencyProperty.RegisterAttached("ImgSrc", typeof(ImageSource), typeof(BtnHelper), new PropertyMetadata());
    }
}
