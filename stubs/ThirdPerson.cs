// Stand-in for the standard assets' third-person namespace that bus_Script.cs names and does not use.
namespace UnityStandardAssets.Characters.ThirdPerson
{
}
