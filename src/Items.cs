/*
 * Static recipe data: each product maps to its component names, and timeToCraft gives each
 * product's craft delay in seconds. Every recipe key needs a timeToCraft entry, because Inventory
 * indexes it directly.
 */
using System.Collections.Generic;

public class Items
{
    public static Dictionary<string, List<string>> recipes = new Dictionary<string, List<string>>
    {
        { "Bridge", new List<string> { "Rope", "Stick" } },
        { "Trap", new List<string> { "Rope", "Stone" } },
        { "Pickaxe", new List<string> { "Stick", "Stone" } }
    };
    
    public static Dictionary<string, float> timeToCraft = new Dictionary<string, float>
    {
        { "Bridge", 3.0f },
        { "Trap", 1.0f },
        { "Pickaxe", 5.0f }
    };
}
