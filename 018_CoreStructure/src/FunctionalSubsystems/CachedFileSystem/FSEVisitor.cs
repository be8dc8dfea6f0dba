/*
 * Visitor that forwards files and directories to optional delegates, so callers can react to one
 * element kind without writing a visitor class.
 */
using System;

namespace CoreStructure.FunctionalSubsystems.CachedFileSystem
{
    public class FSEVisitor : IFileSystemElementVisitor
    {
        /// <summary>
        /// Stays null when the single-action constructor for the other kind is used; the matching
        /// Visit then does nothing.
        /// </summary>
        private readonly Action<IFile> _fileAction = null;
        private readonly Action<IDirectory> _directoryAction = null;

        public FSEVisitor(Action<IFile> fileAction, Action<IDirectory> directoryAction)
        {
            _fileAction = fileAction;
            _directoryAction = directoryAction;
        }

        public FSEVisitor(Action<IFile> fileAction)
        {
            _fileAction = fileAction;
        }

        public FSEVisitor(Action<IDirectory> directoryAction)
        {
            _directoryAction = directoryAction;
        }

        public void Visit(IFile file)
        {
            _fileAction?.Invoke(file);
        }

        public void Visit(IDirectory directory)
        {
            _directoryAction?.Invoke(directory);
        }
    }
}
