/*
 * Holds the model's three profile slots; a null entry is an empty slot.
 */
namespace HEMModel
{
    public class ProfileData
    {
        ProfileSlot[] profileSlots;

        public ProfileSlot[] ProfileSlots { get { return this.profileSlots; } }

        public ProfileData()
        {
            profileSlots = new ProfileSlot[3];
        }
    }
}
