// What a file in the version list is: the game's database, a picture, or SQL to run on the database.
public enum ResourcesType
{
    GameDB = 1,
    Texture = 2,
    SQL = 3,
}
