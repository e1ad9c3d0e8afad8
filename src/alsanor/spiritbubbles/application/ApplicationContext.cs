/*
 * Sets up the application-level dependency context. CreateControllers supplies four application
 * controllers in a fixed list order, and mapBindings adds five shared singleton bindings on top of
 * the base class's own bindings.
 */
using System.Collections.Generic;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.application
{
  public class ApplicationContext : BaseControllerContext
  {
    public ApplicationContext(ContextView contextView) : base(contextView) { }

    protected override List<BaseController> CreateControllers()
    {
      var controllers = new List<BaseController>();
      
      controllers.Add(new ApplicationController());
      controllers.Add(new FacebookController());
      controllers.Add(new LivesController());
      controllers.Add(new LocalNotificationsController());
      
      return controllers;
    }

    protected override void mapBindings()
    {
      base.mapBindings();
      
      // Each type is bound to one shared instance, and CrossContext marks the binding so that same
      // instance can be injected in other contexts too.
      injectionBinder.Bind<ApplicationSignals>().ToSingleton().CrossContext();
      injectionBinder.Bind<UserDataModel>().ToSingleton().CrossContext();
      injectionBinder.Bind<CommandBucketModel>().ToSingleton().CrossContext();
      injectionBinder.Bind<ContextModel>().ToSingleton().CrossContext();
      injectionBinder.Bind<FacebookModel>().ToSingleton().CrossContext();
    }
  }
}
