// Stand-in for Word's interop assembly (Microsoft.Office.Interop.Word), which no package registry
// reachable here serves. Functions.cs only names the namespace in a using alias and calls none of
// its members, so the namespace alone is declared.
namespace Microsoft.Office.Interop.Word
{
}
