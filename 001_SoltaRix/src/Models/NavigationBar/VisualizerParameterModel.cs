/*
 * Visualizer settings built on NavigationParameterModel. They cover the name format, output
 * formats and compression for video and stop-motion capture, file-name prefixes, and the
 * IsOpenTuringPic flag. The name-format option and both output-format options start as new default
 * instances, while both compression options start null. Each setter raises PropertyChanged with no
 * equality check.
 */
using SoltaRix.Models.Navigation;
using SoltaRix.Models.SubWindows;

namespace SoltaRix.Models.NavigationBar
{
    public class VisualizerParameterModel : NavigationParameterModel
    {
        NameFormatOptionModel nameFormatForSM = new NameFormatOptionModel();
        public NameFormatOptionModel NameFormatForSM
        {
            get { return nameFormatForSM; }
            set
            {
                nameFormatForSM = value;
                RaisePropertyChanged("NameFormatForSM");
            }
        }

        /// <summary>
        /// OutputFormatForVideo is backed by a field named photoOutputFormat. The event uses the
        /// property name, which is the name bindings see.
        /// </summary>
        OutputFormatOptionModel photoOutputFormat = new OutputFormatOptionModel();
        public OutputFormatOptionModel OutputFormatForVideo
        {
            get { return photoOutputFormat; }
            set 
            { 
                photoOutputFormat = value;
                RaisePropertyChanged("OutputFormatForVideo");
            }
        }

        OutputFormatOptionModel stopMotionOutputFormat = new OutputFormatOptionModel();
        public OutputFormatOptionModel StopMotionOutputFormat
        {
            get { return stopMotionOutputFormat; }
            set 
            {
                stopMotionOutputFormat = value;
                RaisePropertyChanged("StopMotionOutputFormat");
            }
        }

        /// <summary>
        /// The record and stop-motion compression options start null, so readers must check them
        /// before use.
        /// </summary>
        CompressionOptionModel curRecordCompresstionModel;
        public CompressionOptionModel CurRecordCompresstionModel
        {
            get { return curRecordCompresstionModel; }
            set 
            {
                curRecordCompresstionModel = value;
                RaisePropertyChanged("CurRecordCompresstionModel");
            }
        }

        CompressionOptionModel curSMCompression;
        public CompressionOptionModel CurSMCompression
        {
            get { return curSMCompression; }
            set 
            {
                curSMCompression = value;
                RaisePropertyChanged("CurSMCompression");
            }
        }

        /// <summary>
        /// PrefixForVideo starts as an empty string, but PrefixForSM starts null. Code that builds
        /// a file name from either prefix must handle both cases.
        /// </summary>
        string prefixForVideo=string.Empty;
        public string PrefixForVideo
        {
            get { return prefixForVideo; }
            set
            {
                prefixForVideo = value;
                RaisePropertyChanged("PrefixForVideo");
            }
        }

        string prefixForSM;
        public string PrefixForSM
        {
            get { return prefixForSM; }
            set
            {
                prefixForSM = value;
                RaisePropertyChanged("PrefixForSM");
            }
        }

        /// <summary>
        /// isOpenTuringPic is a public field. Writing it directly skips the property setter, so no
        /// PropertyChanged is raised and bindings only see changes made through IsOpenTuringPic.
        /// </summary>
        public bool isOpenTuringPic = false;

        public bool IsOpenTuringPic
        {
            get { return isOpenTuringPic; }
            set
            {
                isOpenTuringPic = value;
                RaisePropertyChanged("IsOpenTuringPic");
            }
        }
    }
}
