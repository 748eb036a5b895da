/*
 * Drives one image pane of the compare window. The picture's size, rotation, scale and view mode
 * are kept here and forwarded to a TransformController that the pane's transform behaviour uses.
 * The controller reports back the scale it shows and the fitted minimum, so zoom steps continue
 * from there. Pictures enter through ReloadFile, which reads the size and uses
 * TransformBehavior.Locked to decide whether commands are enabled; opening a file and stepping to
 * a neighbouring picture in the same folder both end in it, followed by a Free-then-Optimal refit.
 * All commands except the open-file one share a can-execute predicate built on IsEnable and the
 * file path.
 */
namespace SoltaRix.ViewModels.CompareWindows
{
    #region Namespaces
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Windows;
    using SoltaRix.Helpers;

    using Microsoft.Win32;
    using LanleVel.Controls.Transforms.Controllers;
    using LanleVel.Controls.Transforms.Models;
    using LanleVel.MVVM.Framework;

    using System.Windows.Input;
    using SoltaRix.Models.CustomCommand;
    using LanleVel.Controls.Transforms.Behaviors;
    using SoltaRix.Enums;

    #endregion Namespaces

    /// <summary>
    /// View model used in picture viewer window
    /// </summary>
    public class PictureViewerViewModel : BaseViewModel
    {
        #region Private field

        /// <summary>
        /// Can-execute predicate shared by the rotate, zoom, view-mode and previous/next commands.
        /// It clears IsEnable whenever filePath is null or empty, so those commands stay off until
        /// a picture has loaded. It must be assigned before InitializedCommands runs, because each
        /// command receives the delegate value held at that moment.
        /// </summary>
        private Func<object, bool> EnableFunction;

        #endregion Private field

        #region Properties
        /// <summary>
        /// Gets or sets files
        /// </summary>
        public List<string> Files { get; set; }

        /// <summary>
        /// Gets or sets IsEnable
        /// </summary>
        public bool IsEnable { get; set; }

        /// <summary>
        /// The controller of the pane's TransformBehavior (CompareWindow.xaml), driven by the
        /// properties below.
        /// </summary>
        public TransformController Controller { get; private set; }

        /// <summary>
        /// Gets or sets the path of the picture
        /// </summary>
        private string filePath;

        /// <summary>
        /// Gets or sets the path of the picture
        /// </summary>
        public string FilePath
        {
            get
            {
                return this.filePath;
            }
            set
            {
                this.filePath = value;
                this.RaisePropertyChanged("FilePath");
            }
        }

        /// <summary>
        /// Gets or sets the path of the ToooltipFilepath
        /// </summary>
        private string toooltipFilepath;

        /// <summary>
        /// Gets or sets the path of the ToooltipFilepath
        /// </summary>
        public string ToooltipFilepath
        {
            get
            {
                return this.toooltipFilepath;
            }
            set
            {
                this.toooltipFilepath = value;
                this.RaisePropertyChanged("ToooltipFilepath");
            }
        }

        /// <summary>
        /// Gets or sets screenFilePath
        /// </summary>
        private string screenFilePath;

        /// <summary>
        /// Gets or sets screenFilePath
        /// </summary>
        public string ScreenFilePath
        {
            get
            {
                return this.screenFilePath;
            }
            set
            {
                this.screenFilePath = value;
                // Long paths are shortened for display, and the field ends up holding the
                // shortened text, not the path that was set. Over 30 characters, everything before
                // the last backslash is dropped, but the backslash stays. If the result is still
                // over 30, only its first 15 characters plus '...' are kept, and then '...' is
                // prefixed. A 45-character path ending in '\photo.jpg' becomes '...\photo.jpg'; a
                // 40-character name gives at most 21 characters.
                if (screenFilePath.Length > 30)
                {
                    screenFilePath = screenFilePath.Substring(screenFilePath.LastIndexOf("\\"));
                    if (screenFilePath.Length > 30)
                    {
                        screenFilePath = screenFilePath.Substring(0, 15) + "...";
                    }
                    screenFilePath = "..." + screenFilePath;
                }
                this.RaisePropertyChanged("ScreenFilePath");
            }
        }

        private int rotateangle;

        /// <summary>
        /// The angle is stored as given, with no wrap-around: four right turns from 0 leave 360 and
        /// one left turn leaves -90. The controller receives that same value.
        /// </summary>
        public int RotateAngle
        {
            get
            {
                return this.rotateangle;
            }
            set
            {
                this.rotateangle = value;
                // The controller turns and refits the picture, then swaps its original size on a
                // quarter turn; the picture's own size is given back to it.
                this.Controller.Angle = value;
                this.Controller.OriginalWidth = this.OriginalWidth;
                this.Controller.OriginalHeight = this.OriginalHeight;
                this.RaisePropertyChanged("RotateAngle");
            }
        }

        /// <summary>
        /// Starts at 1, as does originalHeight. The controller created in the constructor therefore
        /// begins with a 1 by 1 size rather than 0 until ReloadFile reads a picture.
        /// </summary>
        private double originalWidth = 1;
        public double OriginalWidth
        {
            get
            {
                return this.originalWidth;
            }
            set
            {
                this.originalWidth = value;
                // Each size change is passed straight to the controller as well, so loading a
                // picture only needs to set these two properties.
                this.Controller.OriginalWidth = value;
                this.RaisePropertyChanged("OriginalWidth");
            }
        }

        private double originalHeight = 1;
        public double OriginalHeight
        {
            get
            {
                return this.originalHeight;
            }
            set
            {
                this.originalHeight = value;
                this.Controller.OriginalHeight = value;
                this.RaisePropertyChanged("OriginalHeight");
            }
        }

        /// <summary>
        /// Written by the controller's ScaleChangedEvent handler. It raises no change notification
        /// and does not re-clamp the current scale.
        /// </summary>
        private double minScale;
        public double MinScale
        {
            get
            {
                return this.minScale;
            }
            set
            {
                this.minScale = value;
            }
        }

        private double scale;
        public double Scale
        {
            get
            {
                return this.scale;
            }
            set
            {
                // Clamps before storing: at or below MinScale gives MinScale, and above 2 gives 2.
                // With MinScale 0.35 and scale 0.4, a zoom-out step asks for 0.3 and gets 0.35.
                // From 1.95, a zoom-in step asks for 2.05 and gets 2. The controller receives the
                // clamped value, not the requested one.
                if (value <= this.MinScale)
                {
                    this.scale = this.MinScale;
                }
                else if (value > 2)
                {
                    this.scale = 2;
                }
                else
                {
                    this.scale = value;
                }
                this.Controller.Scale = this.scale;
                this.RaisePropertyChanged("Scale");
            }
        }

        private ViewMode viewMode;

        public ViewMode ViewMode
        {
            get
            {
                return this.viewMode;
            }
            set
            {
                this.viewMode = value;
                // Only the mode is forwarded here. OriginalVisibility and OptimalVisibility, which
                // choose the toolbar button, are switched by SwitchViewModeCommand, not by this
                // setter.
                this.Controller.ViewMode = value;
                this.RaisePropertyChanged("ViewMode");
            }
        }

        /// <summary>
        /// Left at the enum default, Visible, so the 1:1 button shows at first while the fit
        /// button, OptimalVisibility, starts Collapsed. This matches the Optimal mode the
        /// constructor ends in.
        /// </summary>
        private Visibility originalVisibility;

        public Visibility OriginalVisibility
        {
            get
            {
                return this.originalVisibility;
            }
            set
            {
                this.originalVisibility = value;
                this.RaisePropertyChanged("OriginalVisibility");
            }
        }

        /// <summary>
        /// Also starts Visible. NewFileMethod collapses it once a file is opened through the dialog
        /// or the previous-picture command.
        /// </summary>
        private Visibility middleButtonVisibility;

        public Visibility MiddleButtonVisibility
        {
            get
            {
                return this.middleButtonVisibility;
            }
            set
            {
                this.middleButtonVisibility = value;
                this.RaisePropertyChanged("MiddleButtonVisibility");
            }
        }

        private Visibility optimalVisibility = Visibility.Collapsed;
        public Visibility OptimalVisibility
        {
            get
            {
                return this.optimalVisibility;
            }
            set
            {
                this.optimalVisibility = value;
                this.RaisePropertyChanged("OptimalVisibility");
            }
        }

        /// <summary>
        /// TopVisibility starts Collapsed and BottomVisibility starts Visible. Both have private
        /// setters and change only through ToolBarPosition.
        /// </summary>
        private Visibility topVisibility = Visibility.Collapsed;
        public Visibility TopVisibility
        {
            get
            {
                return this.topVisibility;
            }
            private set
            {
                this.topVisibility = value;
                this.RaisePropertyChanged("TopVisibility");
            }
        }

        private Visibility bottomVisibility;
        public Visibility BottomVisibility
        {
            get
            {
                return this.bottomVisibility;
            }
            private set
            {
                this.bottomVisibility = value;
                this.RaisePropertyChanged("BottomVisibility");
            }
        }

        private CompareToolBarPositionEnum toolBarPosition;
        public CompareToolBarPositionEnum ToolBarPosition
        {
            get
            {
                return this.toolBarPosition;
            }
            set
            {
                this.toolBarPosition = value;
                // Exactly one toolbar is shown for Top or Bottom. Any other position value leaves
                // both visibilities as they were.
                switch (value)
                {
                    case CompareToolBarPositionEnum.Top:
                        this.TopVisibility                = Visibility.Visible;
                        this.BottomVisibility             = Visibility.Collapsed;

                        break;
                    case CompareToolBarPositionEnum.Bottom:
                        this.TopVisibility    = Visibility.Collapsed;
                        this.BottomVisibility = Visibility.Visible;

                        break;
                }
                this.RaisePropertyChanged("ToolBarPosition");
            }
        }

        /// <summary>
        /// Toolbar labels default to English text. Their public setters let other text replace
        /// them, and each setter raises its own notification.
        /// </summary>
        private string oneScreenText = "One Image";
        public string OneScreenText
        {
            get
            {
                return this.oneScreenText;
            }
            set
            {
                this.oneScreenText = value;
                this.RaisePropertyChanged("OneScreenText");
            }
        }

        private string twoScreenText = "Two Images";
        public string TwoScreenText
        {
            get
            {
                return this.twoScreenText;
            }
            set
            {
                this.twoScreenText = value;
                this.RaisePropertyChanged("TwoScreenText");
            }
        }

        private string threeScreenText = "Three Images";
        public string ThreeScreenText
        {
            get
            {
                return this.threeScreenText;
            }
            set
            {
                this.threeScreenText = value;
                this.RaisePropertyChanged("ThreeScreenText");
            }
        }

        private string fourScreenText = "Four Images";
        public string FourScreenText
        {
            get
            {
                return this.fourScreenText;
            }
            set
            {
                this.fourScreenText = value;
                this.RaisePropertyChanged("FourScreenText");
            }
        }

        private string sixScreenText = "Six Images";
        public string SixScreenText
        {
            get
            {
                return this.sixScreenText;
            }
            set
            {
                this.sixScreenText = value;
                this.RaisePropertyChanged("SixScreenText");
            }
        }

        private string title = "Compare";
        public string Title
        {
            get
            {
                return this.title;
            }
            set
            {
                this.title = value;
                this.RaisePropertyChanged("Title");
            }
        }

        private string saveText = "Save";
        public string SaveText
        {
            get
            {
                return this.saveText;
            }
            set
            {
                this.saveText = value;
                this.RaisePropertyChanged("SaveText");
            }
        }

        private string turnRightText = "Rotate Right 90 Degree";
        public string TurnRightText
        {
            get
            {
                return this.turnRightText;
            }
            set
            {
                this.turnRightText = value;
                this.RaisePropertyChanged("TurnRightText");
            }
        }
        private string turnLeftText = "Rotate Left 90 Degree";
        public string TurnLeftText
        {
            get
            {
                return this.turnLeftText;
            }
            set
            {
                this.turnLeftText = value;
                this.RaisePropertyChanged("TurnLeftText");
            }
        }
        private string zoomOutText = "Zoom +";
        public string ZoomOutText
        {
            get
            {
                return this.zoomOutText;
            }
            set
            {
                this.zoomOutText = value;
                this.RaisePropertyChanged("ZoomOutText");
            }
        }

        private string zoomInText = "Zoom -";
        public string ZoomInText
        {
            get
            {
                return this.zoomInText;
            }
            set
            {
                this.zoomInText = value;
                this.RaisePropertyChanged("ZoomInText");
            }
        }
        /// <summary>
        /// The field is named openFileText but backs AddFileText, the label of the open-file
        /// button.
        /// </summary>
        private string openFileText = "Open";
        public string AddFileText
        {
            get
            {
                return this.openFileText;
            }
            set
            {
                this.openFileText = value;
                this.RaisePropertyChanged("AddFileText");
            }
        }
        private string fitScreenText = "Fit Screen";
        public string FitScreenText
        {
            get
            {
                return this.fitScreenText;
            }
            set
            {
                this.fitScreenText = value;
                this.RaisePropertyChanged("FitScreenText");
            }
        }

        private string originDisplayText = "1:1 Display";
        public string OriginDisplayText
        {
            get
            {
                return this.originDisplayText;
            }
            set
            {
                this.originDisplayText = value;
                this.RaisePropertyChanged("OriginDisplayText");
            }
        }

        private string linkageText = "Lock";
        public string LinkageText
        {
            get
            {
                return this.linkageText;
            }
            set
            {
                this.linkageText = value;
                this.RaisePropertyChanged("LinkageText");
            }
        }

        private string unlockText = "Unlock";
        public string UnlockText
        {
            get
            {
                return this.unlockText;
            }
            set
            {
                this.unlockText = value;
                this.RaisePropertyChanged("UnlockText");
            }
        }
        /// <summary>
        /// PreviousText and NextText have no default and stay null until set from outside.
        /// </summary>
        private string previousText;
        public string PreviousText
        {
            get
            {
                return this.previousText;
            }
            set
            {
                this.previousText = value;
                this.RaisePropertyChanged("PreviousText");
            }
        }

        private string nextText;
        public string NextText
        {
            get
            {
                return this.nextText;
            }
            set
            {
                this.nextText = value;
                this.RaisePropertyChanged("NextText");
            }
        }
        #endregion Properties

        #region Commands

        /// <summary>
        /// RotateCommand takes 'Left' or 'Right', ZoomCommand takes '+' or '-', and
        /// SwitchViewModeCommand takes the name of a ViewMode member. All are built in
        /// InitializedCommands.
        /// </summary>
        public ICommand RotateCommand { get; set; }

        public ICommand ZoomCommand { get; set; }

        public ICommand SwitchViewModeCommand { get; set; }

        /// <summary>
        ///  Gets or sets the NewFileCommand
        /// </summary>
        public ICommand NewFileCommand { get; set; }

        public ICommand LastPictureCommand { get; set; }

        public ICommand NextPictureCommand { get; set; }
        #endregion Commands

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PictureViewerViewModel" /> class
        /// </summary>
        /// <param name="position">The Toolbar position</param>
        /// <param name="file">The file path</param>
        public PictureViewerViewModel(CompareToolBarPositionEnum position, string file)
        {
            // The controller must exist before anything else here runs, since the RotateAngle,
            // size, Scale and ViewMode setters all write to it. It starts with the 1 by 1 default
            // size.
            this.Controller = new TransformController { OriginalWidth = this.OriginalWidth, OriginalHeight = this.OriginalHeight };
            // The behaviour reports the scale it shows (fit, 1:1, wheel): zoom steps go on from
            // it, and the fitted scale is the floor.
            this.Controller.ScaleChangedEvent += (s, e) =>
            {
                // Writes the scale field rather than Scale, so the reported value skips the cap of
                // 2. It is also not sent back to the controller and raises no notification.
                this.MinScale = this.Controller.MinScale;
                this.scale = this.Controller.Scale;
            };
            this.ToolBarPosition = position;
            // With the one-argument constructor the path is empty, so ReloadFile returns at once.
            // FilePath then stays null and the shared predicate keeps the commands disabled.
            this.ToooltipFilepath = file;
            this.ReloadFile(file);
            // ViewMode is set to Free first and then to Optimal, so that the controller hears a
            // change to Optimal even when the mode was already Optimal. This makes an attached
            // behaviour refit; the pane is fitted anyway when it attaches. The same pair appears
            // after every load.
            this.ViewMode   = ViewMode.Free;
            this.ViewMode   = ViewMode.Optimal;
            this.EnableFunction = args =>
            {
                if (string.IsNullOrEmpty(this.filePath))
                {
                    this.IsEnable = false;
                }
                return this.IsEnable;
            };
            this.InitializedCommands();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PictureViewerViewModel" /> class
        /// </summary>
        /// <param name="position">The Toolbar position</param>
        public PictureViewerViewModel(CompareToolBarPositionEnum position)
            : this(position, string.Empty)
        {
        }

        #endregion Constructors

        #region Initialized commands

        private void InitializedCommands()
        {
            // Each step changes RotateAngle by 90 in either direction. A null parameter or any
            // other string does nothing.
            this.RotateCommand = new BaseCommand(args =>
            {
                if (args == null)
                {
                    return;
                }

                switch (args.ToString())
                {
                    case "Left":
                        this.RotateAngle -= 90;
                        break;

                    case "Right":
                        this.RotateAngle += 90;
                        break;
                }
            }, this.EnableFunction);

            // Zoom steps add or subtract 0.1 per press and go through the Scale setter, so they
            // stop at MinScale and at 2. From 1.0, two zoom-in presses give about 1.2.
            this.ZoomCommand = new BaseCommand(args =>
            {
                if (args == null)
                {
                    return;
                }

                switch (args.ToString())
                {
                    case "+":
                        this.Scale += 0.1;
                        break;

                    case "-":
                        this.Scale -= 0.1;
                        break;
                }
            }, this.EnableFunction);

            this.SwitchViewModeCommand = new BaseCommand(args =>
            {
                if (args == null)
                {
                    return;
                }

                // The parameter goes through Enum.Parse, so it must name a ViewMode member exactly
                // or an ArgumentException is thrown. Free parses but matches no case and changes
                // nothing.
                switch ((ViewMode)Enum.Parse(typeof(ViewMode), args.ToString()))
                {
                    // Switching to 1:1 hides the 1:1 button and shows the fit button; the Optimal
                    // case does the reverse. Only the mode not in use is offered.
                    case ViewMode.Original:
                        this.ViewMode        = ViewMode.Original;
                        this.OriginalVisibility        = Visibility.Collapsed;
                        this.OptimalVisibility         = Visibility.Visible;
                        break;

                    case ViewMode.Optimal:
                        this.ViewMode       = ViewMode.Optimal;
                        this.OriginalVisibility       = Visibility.Visible;
                        this.OptimalVisibility        = Visibility.Collapsed;
                        break;

                }
            }, this.EnableFunction);

            //导入图片命令
            this.NewFileCommand = new BaseCommand(
            args =>
            {
                // Built without EnableFunction, unlike the other commands, so the empty-path rule
                // that disables them is not attached to this one.
                var openFileDialog = new OpenFileDialog
                {
                    Filter = "*Picture(*.bmp, *.png,*.jpg)|*.bmp;*.jpg;*.png"
                };

                // ShowDialog returns a nullable bool, so == true treats both false and null as no
                // choice. The chosen file must also still exist.
                if (openFileDialog.ShowDialog() == true && File.Exists(openFileDialog.FileName))
                {
                    // The display path and the tooltip take the full chosen path before
                    // NewFileMethod loads it. ScreenFilePath stores a shortened copy.
                    this.ScreenFilePath = openFileDialog.FileName;
                    this.ToooltipFilepath = openFileDialog.FileName;
                    this.NewFileMethod(openFileDialog.FileName);
                }
            });
            this.LastPictureCommand = new BaseCommand(
            args =>
            {
                this.Files = new List<string>();
                this.Files.Clear();
                // Lists the folder of the current picture, taken from ToooltipFilepath up to and
                // including its last backslash. Only files that FileTypeHelper.CheckImage accepts
                // are kept. 'Previous' means the file before the current one, in whatever order
                // Directory.EnumerateFiles yields.
                foreach (string fileName in Directory.EnumerateFiles(this.ToooltipFilepath.Substring(0, this.ToooltipFilepath.LastIndexOf("\\") + 1), "*.*"))
                {
                    if (FileTypeHelper.CheckImage(fileName))
                    {
                        this.Files.Add(fileName);
                    }
                }
                // Starts at index 1 because the first file has no previous picture. For files [a,
                // b, c] with b current, i is 1: a is copied and loaded, and the tooltip becomes a.
                // There is no break, but later indices cannot match the new tooltip because a sits
                // before them.
                for (int i = 1; i < this.Files.Count; i++)
                {
                    if (this.Files[i].Equals(this.ToooltipFilepath))
                    {
                        if (i - 1 >= 0)
                        {
                            // The neighbour is loaded from a copy in the temp folder, named with a
                            // fresh upper-case GUID and a .jpg extension whatever its real type.
                            // The tooltip and display path still show the real file.
                            string fileExe = ".jpg";
                            string fileName = Guid.NewGuid().ToString().ToUpper();
                            string newPath = System.IO.Path.GetTempPath() + fileName + fileExe;
                            System.IO.File.Copy(this.Files[i - 1], newPath, true);
                            this.ToooltipFilepath = this.Files[i - 1];
                            this.ScreenFilePath = this.Files[i - 1];
                            // Goes through NewFileMethod, so the middle button is collapsed just
                            // as for a dialog-opened file.
                            this.NewFileMethod(newPath);
                        }
                    }
                }

            }, this.EnableFunction);
            this.NextPictureCommand = new BaseCommand(
                args =>
                {
                    this.Files = new List<string>();
                    this.Files.Clear();
                    foreach (string fileName in Directory.EnumerateFiles(this.ToooltipFilepath.Substring(0, this.ToooltipFilepath.LastIndexOf("\\") + 1), "*.*"))
                    {
                        if (FileTypeHelper.CheckImage(fileName))
                        {
                            this.Files.Add(fileName);
                        }
                    }
                    // Same listing as the previous-picture command, scanned from index 0. The last
                    // file has no next, and the break ends the scan once a picture is loaded.
                    for (int i = 0; i < this.Files.Count; i++)
                    {
                        if (this.Files[i].Equals(this.ToooltipFilepath))
                        {
                            if (i + 1 < this.Files.Count)
                            {
                                string fileExe = ".jpg";
                                string fileName = Guid.NewGuid().ToString().ToUpper();
                                string newPath = System.IO.Path.GetTempPath() + fileName + fileExe;
                                System.IO.File.Copy(this.Files[i + 1], newPath, true);
                                this.ScreenFilePath = this.Files[i + 1];
                                this.ToooltipFilepath = this.Files[i + 1];
                                // Unlike the previous-picture command, this calls ReloadFile and
                                // refits directly instead of using NewFileMethod.
                                // MiddleButtonVisibility is therefore left as it was.
                                this.ReloadFile(newPath); 
                                this.ViewMode     = ViewMode.Free;
                                this.ViewMode     = ViewMode.Optimal;

                                break;
                            }
                        }
                    }
                }, this.EnableFunction);
        }

        /// <summary>
        /// Execute the NewFileCommand event
        /// </summary>
        /// <param name="newFilePath">The path of the new file</param>
        private int NewFileMethod(string newFilePath)
        {
            // FilePath is set here only when a path is already present, and ReloadFile sets it
            // again for any non-empty file. If a zero-byte file is picked first, FilePath stays
            // empty and the commands stay disabled.
            if (!string.IsNullOrEmpty(this.FilePath))
            {
                this.FilePath = newFilePath;
            }

            this.ReloadFile(newFilePath);
            this.ViewMode     = ViewMode.Free;
            this.ViewMode     = ViewMode.Optimal;
            this.MiddleButtonVisibility     = Visibility.Collapsed;
            // Always returns 0, and both callers in this class ignore the result.
            return 0;
        }

        /// <summary>
        /// Reloads a picture file
        /// </summary>
        /// <param name="filePath">The path of the file</param>
        private void ReloadFile(string filePath)
        {
            // Null or empty paths are ignored, leaving the current picture and state untouched.
            if (string.IsNullOrEmpty(filePath))
            {
                return;
            }

            // Reading Length throws FileNotFoundException when the path does not exist. A
            // zero-byte file is skipped and the previous picture stays.
            var fileInfo = new FileInfo(filePath);
            if (fileInfo.Length == 0)
            {
                return;
            }

            this.FilePath = filePath;
            // The size PictureSizeHelper reads for the file replaces the pane's original width and
            // height. Through their setters, the controller's copies are replaced too.
            var picturePicSize = PictureSizeHelper.GetPictureSize(filePath);
            this.OriginalWidth = picturePicSize.Width;
            this.OriginalHeight = picturePicSize.Height;

            // When the static TransformBehavior.Locked flag is set, IsEnable turns false, which
            // disables every command built with EnableFunction, and the pane is refitted at once.
            // Otherwise IsEnable becomes true, enabling those commands as long as FilePath is not
            // empty.
            if (TransformBehavior.Locked)
            {
                this.IsEnable = false;
                this.ViewMode = ViewMode.Free;
                this.ViewMode = ViewMode.Optimal;
            }
            else
            {
                this.IsEnable = true;
            }
        }
        #endregion Initialized commands

        /// <summary>
        /// These base-class hooks are left empty; this class does its setup in its constructors
        /// instead.
        /// </summary>
        protected override void InitializedAttribute()
        {
        }

        protected override void InitializedCommand()
        {
        }

        protected override void RegisterLanguageHandle()
        {
        }
    }
}
