using System.Diagnostics.CodeAnalysis;

namespace LanraTix.CommandInterface
{
    /// <summary>
    /// A handler must assign responseBytes on every path, as C# requires for out parameters.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1711:IdentifiersShouldNotHaveIncorrectSuffix",
        Justification = "This suffix Clearly describes the usage of this delegate.")]
    public delegate CommandStatus EnlightCommandDelegate(string[] commandFields, out byte[] responseBytes);
}

namespace LanraTix.CommandInterface
{
    /// <summary>
    /// A command the command interface serves: its name with the leading '#', the text HELP shows
    /// for it and the delegate that answers it.
    /// </summary>
    public class EnlightCommand
    {
        private readonly string mName;
        private readonly string mHelpText;
        private readonly EnlightCommandDelegate mCommandDelegate;

        /// <summary>
        /// getSetCommand marks one half of a GET/SET pair; streamingCommand a command that changes
        /// the streaming of its own connection. Nothing reads either mark, so neither is kept.
        /// </summary>
        public EnlightCommand(string name, string helpText, bool getSetCommand, bool streamingCommand, EnlightCommandDelegate commandDelegate)
        {
            mName = name;
            mHelpText = helpText;
            mCommandDelegate = commandDelegate;
        }

        public string Name { get { return mName; } }
        public string HelpText { get { return mHelpText; } }
        public EnlightCommandDelegate CommandDelegate { get { return mCommandDelegate; } }
    }
}
