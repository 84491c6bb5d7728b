// Stands for SmartFoxServer 2X's Sfs2X.Entities.Room: a room of the server, known by id and name.
namespace Sfs2X.Entities
{
    public class Room
    {
        private readonly int id;
        private readonly string name;

        public Room(int id, string name)
        {
            this.id = id;
            this.name = name;
        }

        public int Id
        {
            get { return id; }
        }

        public string Name
        {
            get { return name; }
        }
    }
}
