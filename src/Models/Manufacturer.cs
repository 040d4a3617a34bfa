/*
 * A maker that products point to by Manufacturerid; Name is required.
 */
namespace Demo2703.Models;

public partial class Manufacturer
{
    public int Id { get; set; }

    public string Name { get; set; } = null!;
}
