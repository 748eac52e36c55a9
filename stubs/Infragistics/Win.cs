// Stand-in for the Infragistics Windows Forms controls that the reporting app uses, which no
// registry serves: appearances, a button and a check box. A small working replacement on Windows
// Forms with the members the app uses.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win
{
    public enum DefaultableBoolean { Default, True, False }
    public enum GradientAlignment { Default, Element }
    public enum GradientStyle { Default, None, Horizontal, Vertical, BackwardDiagonal }
    public enum HAlign { Default, Left, Center, Right }
    public enum VAlign { Default, Top, Middle, Bottom }
    public enum TextTrimming { Default, EllipsisCharacter }
    public enum UIElementBorderStyle { Default, Solid }
    public enum SaveSettingsFormat { Binary, XmlFormat }

    /// <summary>
    /// A font as the designer gives it: a name, a size and bold or italic, each possibly unset.
    /// </summary>
    public class FontData
    {
        public string Name { get; set; }
        public float SizeInPoints { get; set; }
        public DefaultableBoolean Bold { get; set; }
        public DefaultableBoolean Italic { get; set; }

        public string BoldAsString
        {
            get { return Bold.ToString(); }
            set { Bold = (DefaultableBoolean)Enum.Parse(typeof(DefaultableBoolean), value, true); }
        }

        public string ItalicAsString
        {
            get { return Italic.ToString(); }
            set { Italic = (DefaultableBoolean)Enum.Parse(typeof(DefaultableBoolean), value, true); }
        }

        /// <summary>
        /// This font over a base font: what is unset here comes from the base.
        /// </summary>
        public Font ToFont(Font Base)
        {
            FontStyle style = Base.Style;
            if (Bold == DefaultableBoolean.True) style |= FontStyle.Bold;
            if (Bold == DefaultableBoolean.False) style &= ~FontStyle.Bold;
            if (Italic == DefaultableBoolean.True) style |= FontStyle.Italic;
            if (Italic == DefaultableBoolean.False) style &= ~FontStyle.Italic;
            return new Font(string.IsNullOrEmpty(Name) ? Base.FontFamily.Name : Name, SizeInPoints > 0 ? SizeInPoints : Base.SizeInPoints, style);
        }
    }

    public class Appearance
    {
        private FontData _fontData = new FontData();

        public Color BackColor { get; set; }
        public Color BackColor2 { get; set; }
        public GradientStyle BackGradientStyle { get; set; }
        public GradientAlignment BackGradientAlignment { get; set; }
        public Color ForeColor { get; set; }
        public Color BorderColor { get; set; }
        public HAlign TextHAlign { get; set; }
        public VAlign TextVAlign { get; set; }
        public TextTrimming TextTrimming { get; set; }
        public FontData FontData { get { return _fontData; } }
    }
}

namespace Infragistics.Win.Misc
{
    /// <summary>
    /// A button that takes its Appearance: colours, and the font, which can change while shown.
    /// </summary>
    public class UltraButton : Button
    {
        private Appearance _appearance = new Appearance();
        private Font _baseFont;

        public Appearance Appearance { get { return _appearance; } set { _appearance = value; } }
        public Appearance PressedAppearance { get; set; }
        public bool ShowFocusRect { get; set; }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            ApplyAppearance();
        }

        // The Enter and Leave handlers change the appearance's font.
        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            ApplyAppearance();
        }

        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            ApplyAppearance();
        }

        private void ApplyAppearance()
        {
            if (_baseFont == null) _baseFont = Font;
            if (!_appearance.BackColor.IsEmpty) BackColor = _appearance.BackColor;
            if (!_appearance.ForeColor.IsEmpty) ForeColor = _appearance.ForeColor;
            Font font = _appearance.FontData.ToFont(_baseFont);
            if (!font.Equals(Font)) Font = font;
        }
    }
}

namespace Infragistics.Win.UltraWinEditors
{
    public class UltraCheckEditor : CheckBox
    {
        private Appearance _appearance = new Appearance();

        public Appearance Appearance
        {
            get { return _appearance; }
            set
            {
                _appearance = value;
                if (!value.BackColor.IsEmpty) BackColor = value.BackColor;
                if (!value.ForeColor.IsEmpty) ForeColor = value.ForeColor;
                TextAlign = value.TextHAlign == HAlign.Center ? ContentAlignment.MiddleCenter : ContentAlignment.MiddleLeft;
            }
        }
    }
}
