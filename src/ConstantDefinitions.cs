/*
 * Holds shared limits: 16 channels of each kind, and a fixed identifier string for step lists on
 * the clipboard.
 */
namespace HTControlEditor
{
    public static class ConstantDefinitions
    {
        public const int MaxPWMChannels = 16;
        public const int MaxDataChannels = 16;
        public const string StepListClipboardGuid = "016F2668-5737-45C4-A775-F403DA5CA5FE";
    }
}
