/*
 * Output settings for saved images: image setting, naming format, output format and file name
 * prefix.
 */
using SoltaRix.Enums;

namespace SoltaRix.Models.Services
{
    public class ServiceOutputImageModel
    {
        public ImageSettingEnum ImageSetting { get; set; }
        public NameFormatEnum NameFormat { get; set; }
        public OutputFormatEnum OutputFormat { get; set; }
        public string Prefix { get; set; }


        /// <summary>
        /// Maps OutputFormat to a video format code: AVI gives 1, MP4 gives 2 and FLV gives 3.
        /// Because temp starts at 0, any other format falls through the switch and returns 0.
        /// </summary>
        public int VideoOutputFormatConvert()
        {
            int temp = 0;
            switch (OutputFormat)
            {
                case OutputFormatEnum.AVI:
                    {
                        temp = 1;
                        break;
                    }
                case OutputFormatEnum.MP4:
                    {
                        temp = 2;
                        break;
                    }
                case OutputFormatEnum.FLV:
                    {
                        temp = 3;
                        break;
                    }
            }
            return temp;
        }
    }
}
