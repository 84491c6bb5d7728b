// The server's PVP room kinds of a match request; the values are RoomEnumType's
namespace MelvaLio.Model
{
    public enum RoomType
    {
        /// <summary>
        /// The value is explicit so the room kind number does not depend on member order.
        /// </summary>
        ROOM_PV2_LOCAL = 3,
    }
}
