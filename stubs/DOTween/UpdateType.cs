// Stand-in for DOTween's DG.Tweening.UpdateType (which frame step moves a tween).
namespace DG.Tweening {
    public enum UpdateType { Normal, Late }
}
