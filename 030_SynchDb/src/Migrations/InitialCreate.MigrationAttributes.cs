using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace SynchDb.Migrations
{
    [DbContext(typeof(SynchEntitiesDbContext))]
    [Migration("20191021130705_InitialCreate")]
    public partial class InitialCreate : Migration
    {
    }
}
