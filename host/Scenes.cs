// The scenes of the build, built in code as the scene files would hold them.
using StandIn;

namespace Host
{
    public static class Scenes
    {
        public static void Register()
        {
            Engine.RegisterScene(0, "Start", StartScene.Build);
            Engine.RegisterScene(1, "MainMenu", MenuScene.Build);
            Engine.RegisterScene(2, "City", CityScene.Build);
        }
    }
}
