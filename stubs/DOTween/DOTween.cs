// Stand-in for DG.Tweening (outside code): the scripts import the namespace and call nothing in it.
namespace DG.Tweening
{
    public static class DOTween
    {
    }
}
