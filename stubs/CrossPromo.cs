// Stand-in for the CrossPromo plug-in: there is no promo server, so nothing is loaded unless the
// host hands a promo in with Loaded.
namespace Area730.CrossPromo
{
    public class CrossPromoController
    {
        public static CrossPromoController Instance = new CrossPromoController();
        public bool Loaded, WindowShown;

        public bool CrossPromoLoaded() => Loaded;
        public void ShowPromoWindow() => WindowShown = true;
    }
}
