/*
 * Exposes a config's NodePath, its BuilderLocation list and its builders' BuildingType through
 * three getters.
 */
namespace alsanor.spiritbubbles.city.config
{
    using System.Collections.Generic;

    public interface IBuildersDependentConfig
    {
        NodePath GetPath();
        List<BuilderLocation> GetBuilders();
        BuildingType GetBuilderType();
    }
}
