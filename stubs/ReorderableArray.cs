// Stand-in for ZallaDex's ReorderableArray (an inspector list), not its code: only the generic
// type that the scripts' QuestionsList derives from.
namespace ZallaDex
{
    public class ReorderableArray<T> { }
}
