namespace Player {
    public static partial class GameScenes {
        static void RegisterGardens() {
        }
    }
}
