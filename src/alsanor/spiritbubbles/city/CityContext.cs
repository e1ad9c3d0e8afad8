/*
 * Builds the city scene's dependency context. CreateControllers supplies the four controllers it
 * runs, and mapBindings registers the city-wide objects they share, such as CitySignals, CityModel
 * and the tutorial and dialog models.
 */
using System.Collections.Generic;
using alsanor.spiritbubbles.foundation;
using alsanor.spiritbubbles.application;

namespace alsanor.spiritbubbles.city {
	public class CityContext : BaseControllerContext {
		public CityContext(ContextView contextView) : base(contextView) {

		}
		
		protected override List<BaseController> CreateControllers() {
			List<BaseController> controllers = new List<BaseController>();
			controllers.Add(new CityMapController());
			controllers.Add(new CityUIController());
			controllers.Add(new IdentityChangeListenerController());
			controllers.Add(new DailyChallengeController());
			return controllers;
		}

		/// <summary>
		/// Base bindings are mapped first. Each city type is then bound as one shared instance per
		/// context, and the sprite helper is bound to the single object created here.
		/// </summary>
		protected override void mapBindings() {
			base.mapBindings();
			injectionBinder.Bind<CitySignals>().ToSingleton();
			injectionBinder.Bind<CityModel>().ToSingleton();
			injectionBinder.Bind<ModalDialogModel>().ToSingleton();
			injectionBinder.Bind<CityTutorialsModel>().ToSingleton();
			injectionBinder.Bind<FactoryResourceCalculator>().ToSingleton();
			injectionBinder.Bind<AuxEnginesHolder>().ToSingleton();
			injectionBinder.Bind<IBuildingSpriteHelper>().ToValue(new BuildingSpriteHelper());
		}
	}
}
