// Stand-in for ZWCAD's .NET API (ZwSoft.ZwCAD.Runtime and ZwSoft.ZwCAD.Internal), with only the
// members that the plug-in, its start and its tests call.
using System;

namespace ZwSoft.ZwCAD.Runtime
{
    public enum ErrorStatus { OK, Cancel, UserBreak, NoDatabase, CouldNotLoadLicense }

    public enum CommandFlags { Modal }

    [AttributeUsage(AttributeTargets.Method)]
    public class CommandMethodAttribute : Attribute
    {
        public CommandMethodAttribute(string globalName, CommandFlags flags) { GlobalName = globalName; }
        public string GlobalName { get; private set; }
    }

    public interface IExtensionApplication
    {
        void Initialize();
        void Terminate();
    }
}

namespace ZwSoft.ZwCAD.Internal
{
    public static class Utils
    {
        /// <summary>Opens (true) or closes (false) an undo group; no undo is kept here.</summary>
        public static void SetUndoMark(bool start) { }
    }
}
