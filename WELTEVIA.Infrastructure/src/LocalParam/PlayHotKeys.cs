/*
 * Bindable set of seven playback HotKey slots, from Play to ExportSelect. Every slot starts null
 * until assigned, and SetProperty raises change only when a different HotKey reference is set.
 * Editing ModifierKey or Key inside an existing HotKey raises change on that HotKey alone, so
 * listeners on this class do not see it.
 */
using Prism.Mvvm;

namespace WELTEVIA.Infrastructure.LocalParam
{
    public class PlayHotKeys : BindableBase
    {
        private HotKey _play;
        public HotKey Play
        {
            get { return _play; }
            set { SetProperty(ref _play, value); }
        }

        private HotKey _stop;
        public HotKey Stop
        {
            get { return _stop; }
            set { SetProperty(ref _stop, value); }
        }

        private HotKey _fastForward;
        public HotKey FastForward
        {
            get { return _fastForward; }
            set { SetProperty(ref _fastForward, value); }
        }

        private HotKey _slowForward;
        public HotKey SlowForward
        {
            get { return _slowForward; }
            set { SetProperty(ref _slowForward, value); }
        }

        private HotKey _frameForward;
        public HotKey FrameForward
        {
            get { return _frameForward; }
            set { SetProperty(ref _frameForward, value); }
        }

        private HotKey _frameBack;
        public HotKey FrameBack
        {
            get { return _frameBack; }
            set { SetProperty(ref _frameBack, value); }
        }

        private HotKey _exportSelect;
        public HotKey ExportSelect
        {
            get { return _exportSelect; }
            set { SetProperty(ref _exportSelect, value); }
        }
    }
}
