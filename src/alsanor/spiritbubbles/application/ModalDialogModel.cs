/*
 * Holds modal dialog state: the shared background root and a stack of open dialogs whose last
 * element is the top; TopDialog is null when the stack is empty.
 */
using System.Collections.Generic;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.application
{
    public class ModalDialogModel
    {
        public ModalDialogBackgroundRoot backgroundRoot;

        public List<ModalDialogItem> dialogStack = new List<ModalDialogItem>();

        public ModalDialogItem TopDialog => dialogStack.Count > 0 ? dialogStack[dialogStack.Count - 1] : null;
    }

    public class ModalDialogItem
    {
        public int zIndex;

        public IModalSceneRoot root;

        public string name;
    }
}
