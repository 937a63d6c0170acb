// Stand-in for Rewired, the input library: nothing of it is called, so its namespace is empty.
namespace Rewired
{
}
