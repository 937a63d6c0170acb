// Stand-in for ArabicSupport, the text-shaping library: nothing of it is called, so its namespace
// is empty.
namespace ArabicSupport
{
}
