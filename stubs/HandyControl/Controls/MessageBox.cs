// Stand-in for HandyControl's HandyControl.Controls.MessageBox (the HandyControl WPF control
// library). The callers only name it (AppTitleArea's `using MessageBox = ...` alias) and call no
// member of it, so it holds none.
namespace HandyControl.Controls
{
    public static class MessageBox
    {
    }
}
