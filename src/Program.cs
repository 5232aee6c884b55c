namespace oMaE {
#if WINDOWS || XBOX
    static class Program {
        static void Main(string[] args) {
            new GameDriver().Run();
        }
    }
#endif
}
