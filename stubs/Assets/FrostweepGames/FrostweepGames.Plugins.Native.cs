// Stand-in of the Frostweep Games native plugins' namespace: the project's files only name it in a using line.
namespace FrostweepGames.Plugins.Native
{
}
