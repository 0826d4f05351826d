/*
 * Manages a 30-slot inventory held as a short array, where column 0 of a slot is the resource id,
 * with 0 meaning empty, and column 1 is the amount. Give merges into an existing stack or takes
 * the first empty slot, Take removes from one stack and frees the slot at zero, and GetAmount and
 * Contains read the first matching stack.
 */
namespace Game {
    class InventoryUtil {
        public static void Give(short[,] inventory, byte resource) 
            => Give(inventory, resource, 1);

        /// <summary>
        /// Amounts are capped at 32766: a stack of 32760 given 10 more ends at 32766. When the
        /// resource is absent and every slot is taken, nothing is stored and a full-inventory
        /// warning shows.
        /// </summary>
        public static void Give(short[,] inventory, byte resource, short amount) {
            var foundResource = false;
            for(int i = 0; i < 30 && !foundResource; i++)
                if(inventory[i, 0] == resource) {
                    if(inventory[i, 1] < 32767 - amount)
                        inventory[i, 1] += amount;
                    else
                        inventory[i, 1] = 32766;
                    foundResource = true;
                }
            if(!foundResource) {
                var addedResource = false;
                for(int i = 0; i < 30 && !addedResource; i++)
                    if(inventory[i, 0] == 0) {
                        inventory[i, 0] = resource;
                        if(inventory[i, 1] < 32767 - amount)
                            inventory[i, 1] += amount;
                        else
                            inventory[i, 1] = 32766;
                        addedResource = true;
                    }

                if(!addedResource)
                    ProgramUtil.SetWarning(ProgramState.language.GetText("fullInventory"));
            }
        }

        public static bool Contains(short[,] inventory, byte resource)
            => GetAmount(inventory, resource) > 0;

        public static void Take(short[,] inventory, byte resource)
            => Take(inventory, resource, 1);

        /// <summary>
        /// Takes only from a slot holding at least the amount; with too little, nothing changes and
        /// no warning shows. A slot emptied to 0 gets id 0, so Give can reuse it.
        /// </summary>
        public static void Take(short[,] inventory, byte resource, short amount) {
            for(int i = 0; i < 30; i++)
                if(inventory[i, 0] == resource && inventory[i, 1] >= amount) {
                    inventory[i, 1] -= amount;
                    if(inventory[i, 1] == 0)
                        inventory[i, 0] = 0;
                    return;
                }
        }

        /// <summary>
        /// Reads the first matching slot only, and returns 0 when none matches.
        /// </summary>
        public static int GetAmount(short[,] inventory, byte resource) {
            for(int i = 0; i < 30; i++)
                if(inventory[i, 0] == resource)
                    return inventory[i, 1];
            return 0;
        }

        /// <summary>
        /// Swaps only the id and amount columns of the two slots.
        /// </summary>
        public static void Swap(short[,] inventory, int indexA, int indexB) {
            short resourceId = inventory[indexA, 0];
            short amount = inventory[indexA, 1];
            inventory[indexA, 0] = inventory[indexB, 0];
            inventory[indexA, 1] = inventory[indexB, 1];
            inventory[indexB, 0] = resourceId;
            inventory[indexB, 1] = amount;
        }
    }
}
