using Avalonia.Media.Imaging;
using System.ComponentModel.DataAnnotations.Schema;

namespace Demo2703.Models;

public partial class Product
{
    public int Id { get; set; }

    public string Title { get; set; } = null!;

    public decimal Cost { get; set; }

    public string? Description { get; set; }

    public string? Mainimagepath { get; set; }

    public int Manufacturerid { get; set; }

    public virtual Manufacturer Manufacturer { get; set; } = null!;

    /// <summary>
    /// The picture at Mainimagepath, a path relative to the working directory; null without one.
    /// </summary>
    [NotMapped]
    public Bitmap? Image => string.IsNullOrEmpty(Mainimagepath) ? null : new Bitmap(Mainimagepath);
}
