// Stand-in of the DOTween asset's namespace: the project's files only name it in using lines.
namespace DG.Tweening
{
}
