
// BuildingModel.cs names this namespace; nothing in it is used
namespace Proto
{
}
