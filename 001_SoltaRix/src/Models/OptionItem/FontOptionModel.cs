/*
 * An option entry that carries a font family name, raises it to bindings on every set, and counts
 * as equal to any FontOptionModel whose FontFamily string matches.
 */
using System;

namespace SoltaRix.Models.OptionItem
{
    public class FontOptionModel:BaseOptionModel
    {
        private string fontFamily;
        public string FontFamily
        {
            get
            {
                return this.fontFamily;
            }
            set
            {
                this.fontFamily = value;
                base.RaisePropertyChanged("FontFamily");
            }
        }
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (!(obj is FontOptionModel))
            {
                return false;
            }
            // string.Equals here is ordinal and case-sensitive, so "Arial" and "arial" are
            // different options.
            return (obj as FontOptionModel).FontFamily.Equals(this.FontFamily);
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
