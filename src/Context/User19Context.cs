/*
 * An EF Core context that maps the manufacturer, product and productsale PostgreSQL tables to the
 * model classes, with lowercase column names and named key and foreign-key constraints.
 * OnConfiguring gives every instance the same fixed local connection, so the app and the tests,
 * which create contexts with the parameterless constructor, all work on one database. Product
 * refers to Manufacturer and Productsale refers to Product, each only one way, with no collection
 * on the other side.
 */
using Demo2703.Models;
using Microsoft.EntityFrameworkCore;

namespace Demo2703.Context;

public partial class User19Context : DbContext
{
    public User19Context()
    {
    }

    public virtual DbSet<Manufacturer> Manufacturers { get; set; }

    public virtual DbSet<Product> Products { get; set; }

    public virtual DbSet<Productsale> Productsales { get; set; }

    protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        => optionsBuilder.UseNpgsql("Host=localhost;Port=5432;Database=user19;Username=user19;Password=user19");

    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        modelBuilder.Entity<Manufacturer>(entity =>
        {
            entity.HasKey(e => e.Id).HasName("manufacturer_pkey");

            entity.ToTable("manufacturer");

            entity.Property(e => e.Id).HasColumnName("id");
            entity.Property(e => e.Name).HasColumnName("name");
        });

        modelBuilder.Entity<Product>(entity =>
        {
            entity.HasKey(e => e.Id).HasName("product_pkey");

            entity.ToTable("product");

            // The database never generates product Ids, so whatever adds a Product must set Id
            // itself; the tests expect the add form to use the highest Id plus one.
            entity.Property(e => e.Id)
                .ValueGeneratedNever()
                .HasColumnName("id");
            entity.Property(e => e.Title).HasColumnName("title");
            // Maps to numeric(10,2), which holds up to eight digits before the point and two
            // after, so a price such as 123.45 comes back exactly.
            entity.Property(e => e.Cost)
                .HasPrecision(10, 2)
                .HasColumnName("cost");
            entity.Property(e => e.Description).HasColumnName("description");
            entity.Property(e => e.Mainimagepath).HasColumnName("mainimagepath");
            entity.Property(e => e.Manufacturerid).HasColumnName("manufacturerid");

            entity.HasOne(d => d.Manufacturer).WithMany()
                .HasForeignKey(d => d.Manufacturerid)
                .HasConstraintName("product_manufacturerid_fkey");
        });

        modelBuilder.Entity<Productsale>(entity =>
        {
            entity.HasKey(e => e.Id).HasName("productsale_pkey");

            entity.ToTable("productsale");

            entity.Property(e => e.Id).HasColumnName("id");
            // Stored with no time zone, so what is read back is the same wall-clock value that was
            // written.
            entity.Property(e => e.Saledate)
                .HasColumnType("timestamp without time zone")
                .HasColumnName("saledate");
            entity.Property(e => e.Productid).HasColumnName("productid");
            entity.Property(e => e.Quantity).HasColumnName("quantity");

            entity.HasOne(d => d.Product).WithMany()
                .HasForeignKey(d => d.Productid)
                .HasConstraintName("productsale_productid_fkey");
        });
    }
}
