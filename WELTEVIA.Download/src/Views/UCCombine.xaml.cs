/*
 * Joins a list of video files into one MP4 by running mp4complex.exe from ffmpeg's folder.
 * Navigation passes the file paths as the "records" parameter, and OnNavigatedTo loads them into
 * Items, picks a new output name and sets CombineEnabled back to true. OnCombine builds a quoted
 * argument line, starts the tool on a background task and returns at once, clearing CombineEnabled
 * and raising OnCombining. HasAudio separately runs ffmpeg on one file and reports whether its
 * stream listing mentions audio.
 */
using Prism.Commands;
using Prism.Regions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using VSBase;
using Log = VSBase.Log;

namespace WELTEVIA.Download.Views
{
    /// <summary>
    /// UCCombine.xaml 的交互逻辑
    /// </summary>
    [Export("UCCombine")]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class UCCombine : UserControl
    {
        public UCCombine()
        {
            InitializeComponent();
        }

        /// <summary>
        /// VM 数据上下文
        /// </summary>
        [Import]
        private UCCombineViewModel ViewModel
        {
            get { return this.DataContext as UCCombineViewModel; }
            set { this.DataContext = value; }
        }
    }


    [Export]
    class UCCombineViewModel : Controls.ViewBindableBase
    {
        private string _fileName;
        ObservableCollection<string> _items = new ObservableCollection<string>();
        bool _isSelect = true;
        bool _combineEnabled = true;

        /// <summary>
        /// Default output folder. OnCombine appends FileName to it by plain concatenation, which is
        /// why OnSelectedFolder adds a trailing backslash.
        /// </summary>
        string _selectedFolder = Helper.GetFolderVideoConverted();

        public UCCombineViewModel()
        {
            CombineCommand = new DelegateCommand(this.OnCombine);

            SelectedFolderCommand = new DelegateCommand(this.OnSelectedFolder);
        }

        /// <summary>
        /// Raised right after the tool is started, not when it finishes.
        /// </summary>
        public event Action OnCombining;

        public ICommand CombineCommand { get; set; }
        public ICommand SelectedFolderCommand { get; set; }

        public ObservableCollection<string> Items
        {
            get { return _items; }
            set { _items = value; OnPropertyChanged("Items"); }
        }

        void OnSelectedFolder()
        {
            SelectedFolder = Helper.SelectedFolder() + "\\";
        }

        private void p_OutputDataReceived(object sender, DataReceivedEventArgs e)
        {
            Console.WriteLine(e.Data);
        }
        private void p_ErrorDataReceived(object sender, DataReceivedEventArgs e)
        {
            Console.WriteLine(e.Data);
        }

        private void p_Exited(object sender, EventArgs e)
        {
            Console.WriteLine("finish");
        }

        /// <summary>
        /// Runs ffmpeg with only an input file, which makes it print the file's stream descriptions
        /// to standard error; any line containing "Audio" marks the file as having audio.
        /// </summary>
        public bool HasAudio(string file)
        {
            bool hasAudio = false;
            using (var p = new Process())
            {
                p.StartInfo.FileName = Helper.GetFfmpegPath();
                p.StartInfo.Arguments = " -i \"" + file + "\"";
                p.StartInfo.CreateNoWindow = true;
                p.StartInfo.RedirectStandardError = true;
                p.StartInfo.RedirectStandardInput = true;
                p.StartInfo.RedirectStandardOutput = true;
                p.StartInfo.UseShellExecute = false;
                p.Exited += p_Exited;
                p.OutputDataReceived += p_OutputDataReceived;
                p.ErrorDataReceived += (s, e) =>
                {
                    Console.WriteLine(e?.Data??"");
                    // Every matching line increments HasAudioCount, so a file with two audio
                    // streams adds 2; the count is never reset in this class and accumulates
                    // across calls.
                    if (e?.Data?.IndexOf("Audio") >= 0)
                    {
                        HasAudioCount++;
                        hasAudio = true;
                    }
                };

                p.Start();
                p.BeginErrorReadLine();
                p.StandardInput.AutoFlush = true;
                // Standard error is read asynchronously while standard output is read here to its
                // end, so neither redirected pipe can fill up and stall the child.
                Console.WriteLine(p.StandardOutput.ReadToEnd());
                p.WaitForExit();
                p.Close();
            }

            return hasAudio;
        }

        public int HasAudioCount { get; set; }

        private void OnCombine()
        {
            // For Items "a.mp4","b.mp4", SelectedFolder "D:\out\" and FileName "x.mp4", the tail
            // becomes "a.mp4" "b.mp4" "D:\out\x.mp4", with each path quoted so spaces survive; the
            // Replace then collapses each doubled quote into one.
            string arguments = " -t \"Selvero Technologies Co., Ltd\" \"" + string.Join("\" \"", Items) + "\" \"" + SelectedFolder + FileName + "\"";
            arguments = arguments.Replace("\"\"", "\"");
            Log.Logger.Verbose(arguments);

            var path = Helper.GetFfmpegPath();
            // mp4complex.exe is expected beside the ffmpeg executable and runs with that folder as
            // its working directory.
            var mp4complexPath = System.IO.Path.GetDirectoryName(path);
            Task.Factory.StartNew(() =>
            {
                using (var p = new Process())
                {
                    p.StartInfo.FileName = Path.Combine(mp4complexPath, "mp4complex.exe");
                    p.StartInfo.Arguments = arguments;
                    p.StartInfo.WorkingDirectory = mp4complexPath;
                    p.StartInfo.UseShellExecute = false;
                    p.StartInfo.RedirectStandardInput = true;
                    p.StartInfo.RedirectStandardOutput = true;
                    p.StartInfo.RedirectStandardError = true;
                    p.StartInfo.CreateNoWindow = true;
                    p.ErrorDataReceived += p_ErrorDataReceived;
                    p.Start();
                    p.BeginErrorReadLine();
                    p.StandardInput.AutoFlush = true;
                    // The tool's standard output is written to a file named debug, resolved
                    // against this application's current directory, not the tool's working
                    // directory.
                    var text = p.StandardOutput.ReadToEnd();
                    File.WriteAllText("debug", text);
                    p.WaitForExit();
                    p.Close();

                    // IsSelect, SelectedFolder and FileName are read on the background thread
                    // after the tool has exited; Explorer then opens with the output file
                    // selected.
                    if (IsSelect)
                    {
                        Process.Start("Explorer", "/select," + Path.Combine(SelectedFolder, FileName));
                    }
                }
            });
            // Set on the calling thread immediately, so the flag reads false while the task runs;
            // only OnNavigatedTo sets it back to true.
            CombineEnabled = false;
            OnCombining?.Invoke();
        }

        public bool IsSelect { get => _isSelect; set { _isSelect = value; } }

        public bool CombineEnabled
        {
            get
            {
                return _combineEnabled;
            }
            set
            {
                _combineEnabled = value;
                OnPropertyChanged("CombineEnabled");
            }
        }

        public string SelectedFolder
        {
            get
            {
                return _selectedFolder;
            }
            set
            {
                _selectedFolder = value;
                OnPropertyChanged("SelectedFolder");
            }
        }

        public string FileName { get => _fileName; set { _fileName = value; OnPropertyChanged("FileName"); } }

        /// <summary>
        /// 当导航开始的时候被调用 可以根据传过来的参数 来实现页面初始化
        /// </summary>
        /// <param name="navigationContext"></param>
        public override void OnNavigatedTo(Prism.Regions.NavigationContext navigationContext)
        {
            try
            {
                // Each navigation picks a fresh "<guid>.mp4" output name, so repeated combines do
                // not overwrite earlier output.
                var guid = Guid.NewGuid().ToString(); 
                FileName = guid + ".mp4";

                // A missing "records" parameter, or one that is not a List<string>, yields null,
                // and the foreach then throws after Items has been cleared; the exception is
                // logged.
                var list = navigationContext.Parameters["records"] as List<string>;
                CombineEnabled = true;
                Items.Clear();
                foreach (var item in list)
                {
                    Items.Add(item);
                }
            }
            catch (Exception ex) { Log.Logger.Exp(ex); }
        }
    }
}
