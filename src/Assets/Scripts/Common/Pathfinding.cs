// Stands in for the A* Pathfinding Project plug-in: BuildingArmy.cs names its namespace and uses nothing in it
// (the city's own path search is CityMap.FindPath).
namespace Pathfinding
{
}
