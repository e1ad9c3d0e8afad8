/*
 * Defines the injection context for the screen-list scene. It creates no controllers and, after
 * the base bindings, adds a single ModalDialogModel that every injection in this context shares.
 */
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.foundation;
using System.Collections.Generic;

namespace alsanor.spiritbubbles.listofscreens
{
    public class ListOfScreensContext : BaseControllerContext
    {
        public ListOfScreensContext(ContextView contextView) : base(contextView)
        {
        }

        protected override List<BaseController> CreateControllers()
        {
            return new List<BaseController>();
        }

        protected override void mapBindings()
        {
            base.mapBindings();
            injectionBinder.Bind<ModalDialogModel>().ToSingleton();
        }
    }
}
