// Stand-in for the Windows Media Player control (WMPLib), which these machines lack. It plays no
// sound: it keeps the URL and the state that play and stop set, which is all Processor's track
// rotation reads.
namespace WMPLib
{
    enum WMPPlayState
    {
        wmppsUndefined,
        wmppsStopped,
        wmppsPlaying
    }

    class WindowsMediaPlayer
    {
        public string URL { get; set; }
        public WMPPlayState playState { get; private set; } = WMPPlayState.wmppsUndefined;
        public Controls controls { get; }

        public WindowsMediaPlayer()
        {
            controls = new Controls(this);
        }

        public class Controls
        {
            private readonly WindowsMediaPlayer player;

            public Controls(WindowsMediaPlayer player)
            {
                this.player = player;
            }

            public void play()
            {
                player.playState = WMPPlayState.wmppsPlaying;
            }

            public void stop()
            {
                player.playState = WMPPlayState.wmppsStopped;
            }
        }
    }
}
