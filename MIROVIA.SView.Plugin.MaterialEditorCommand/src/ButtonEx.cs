/*
 * Defines a set of button roles and a WPF Button subclass that carries extra styling values as
 * dependency properties: an icon, a corner radius, and brushes for normal, hovered and pressed
 * states. The static constructor points the default style key at ButtonEx, so WPF looks up the
 * control's look from a style keyed by this type instead of the plain Button style. Each CLR
 * property only forwards to GetValue or SetValue on its registered property, so styles, triggers
 * and bindings can set the same values.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace MIROVIA.SView.Plugin.MaterialEditorCommand
{
    // 按钮类型
    public enum ButtonType
    {
        Add = 0, // 新建
        Delete = 1, // 删除
        Null = 2, // 无
        Normal = 3, // 常规
        /// <summary>
        /// Members from here on have no explicit value and count up from Normal, so SkyboxUp is 4,
        /// SkyboxDown 5 and so on to SkyboxBack at 9; inserting a member before them shifts these
        /// numbers.
        /// </summary>
        SkyboxUp, // 上
        SkyboxDown, // 下
        SkyboxLeft, // 左
        SkyboxRight, // 右
        SkyboxFront, // 前
        SkyboxBack,// 后
    };

    public class ButtonEx : System.Windows.Controls.Button
    {
        /// <summary>
        /// A button whose type is never set reports ButtonType.Normal, not Add, even though Add is
        /// the enum's zero value.
        /// </summary>
        public static readonly DependencyProperty ButtonTypeProperty = DependencyProperty.Register(  // 按钮类型
            "ButtonType", typeof(ButtonType), typeof(ButtonEx), new PropertyMetadata(ButtonType.Normal));
        public static readonly DependencyProperty IconProperty = DependencyProperty.Register(  // 图标
            "Icon", typeof(ImageSource), typeof(ButtonEx), new PropertyMetadata(null));
        /// <summary>
        /// Defaults to zero on all four corners, that is square corners.
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty = DependencyProperty.Register("CornerRadius", typeof(CornerRadius), typeof(ButtonEx), new PropertyMetadata(new CornerRadius(0,0,0,0)));
        /// <summary>
        /// The Brush properties register with empty metadata, so each one is null until a style,
        /// binding or setter supplies a value.
        /// </summary>
        public static readonly DependencyProperty BackgroundBrushProperty = DependencyProperty.Register("BackgroundBrush", typeof(Brush), typeof(ButtonEx), new PropertyMetadata());
        public static readonly DependencyProperty MouseOverForegroundProperty = DependencyProperty.Register("MouseOverForeground", typeof(Brush), typeof(ButtonEx), new PropertyMetadata());
        public static readonly DependencyProperty MousePressedForegroundProperty = DependencyProperty.Register("MousePressedForeground", typeof(Brush), typeof(ButtonEx), new PropertyMetadata());
        public static readonly DependencyProperty MouseOverBorderbrushProperty = DependencyProperty.Register("MouseOverBorderbrush", typeof(Brush), typeof(ButtonEx), new PropertyMetadata());
        public static readonly DependencyProperty MouseOverBackgroundProperty = DependencyProperty.Register("MouseOverBackground", typeof(Brush), typeof(ButtonEx), new PropertyMetadata());
        public static readonly DependencyProperty MousePressedBackgroundProperty = DependencyProperty.Register("MousePressedBackground", typeof(Brush), typeof(ButtonEx), new PropertyMetadata());


        /// <summary>
        /// Runs once for the type before its first use; overriding DefaultStyleKey makes WPF look
        /// for a style keyed by typeof(ButtonEx), and without it the button would take the standard
        /// Button style.
        /// </summary>
        static ButtonEx()
        {
            System.Windows.FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ButtonEx), new FrameworkPropertyMetadata(typeof(ButtonEx)));
        }

        /// <summary>
        /// Button类型
        /// </summary>
        public ButtonType ButtonType
        {
            get
            {
                return (ButtonType)GetValue(ButtonTypeProperty);
            }
            // WPF bindings, styles and XAML set this value through SetValue directly and bypass
            // this setter, so logic added to these wrappers would not run in those cases.
            set
            {
                SetValue(ButtonTypeProperty, value);
            }
        }
        /// <summary>
        /// Button上的Icon
        /// </summary>
        public ImageSource Icon
        {
            // Icon is null by default, so anything that draws it has to cope with a missing image.
            get
            {
                return (ImageSource)GetValue(IconProperty);
            }
            set
            {
                SetValue(IconProperty, value);
            }
        }

        /// <summary>
        /// Button Border圆角属性
        /// </summary>
        public CornerRadius CornerRadius
        {
            get
            {
                return (CornerRadius)GetValue(CornerRadiusProperty);
            }
            set
            {
                SetValue(CornerRadiusProperty, value);
            }
        }
        /// <summary>
        /// Button 背景色属性
        /// </summary>
        public Brush BackgroundBrush
        {
            get
            {
                return (Brush)GetValue(BackgroundBrushProperty);
            }
            set
            {
                SetValue(BackgroundBrushProperty, value);
            }
        }
        /// <summary>
        /// MouseIn Foreground
        /// </summary>
        public Brush MouseOverForeground
        {
            // The MouseOver and MousePressed brushes are only stored here; nothing in this class
            // switches between them on hover or press.
            get
            {
                return (Brush)GetValue(MouseOverForegroundProperty);
            }
            set
            {
                SetValue(MouseOverForegroundProperty, value);
            }
        }
        /// <summary>
        /// MouseDow Foreground
        /// </summary>
        public Brush MousePressedForeground
        {
            get
            {
                return (Brush)GetValue(MousePressedForegroundProperty);
            }
            set
            {
                SetValue(MousePressedForegroundProperty, value);
            }
        }
        /// <summary>
        /// MouseIn Border Brush
        /// </summary>
        public Brush MouseOverBorderbrush
        {
            get
            {
                return (Brush)GetValue(MouseOverBorderbrushProperty);
            }
            set
            {
                SetValue(MouseOverBorderbrushProperty, value);
            }
        }
        /// <summary>
        /// MouseIn Background
        /// </summary>
        public Brush MouseOverBackground
        {
            get
            {
                return (Brush)GetValue(MouseOverBackgroundProperty);
            }
            set
            {
                SetValue(MouseOverBackgroundProperty, value);
            }
        }
        /// <summary>
        /// MouseDown Background
        /// </summary>
        public Brush MousePressedBackground
        {
            get
            {
                return (Brush)GetValue(MousePressedBackgroundProperty);
            }
            set
            {
                SetValue(MousePressedBackgroundProperty, value);
            }
        }
    }
}
