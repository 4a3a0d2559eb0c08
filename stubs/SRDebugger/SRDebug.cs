// Stand-in for SRDebugger's SRDebug entry point, its settings and the SROptionsPropertyChanged delegate.
// SROptions itself (with the part SRDebugger would add: Current, PropertyChanged, OnPropertyChanged) is whole in src/.

// There is no debug panel here: hiding it does nothing.
public static class SRDebug {
    public static SRDebugger.DebugPanelService Instance { get; } = new SRDebugger.DebugPanelService();
}

public delegate void SROptionsPropertyChanged(object sender, string propertyName);

namespace SRDebugger {
    public class DebugPanelService {
        public void HideDebugPanel() {
        }
    }

    // IsEnabled is off unless the host turns it on.
    public class Settings {
        public static Settings Instance { get; } = new Settings();

        public bool IsEnabled { get; set; }
    }
}
