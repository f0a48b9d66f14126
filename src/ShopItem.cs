/*
 * Plain shop entry data that converts to and from OnePF JSON objects with the keys ID, Type, Name,
 * Number, Prize and Bonus.
 */
using System;
using System.Collections.Generic;
using OnePF;

public class ShopItem  {
    public string id;
    public string name;
    public int number;
    public int prize;    
    public int bonus;
    public int type;

    /// <summary>
    /// The parameter order is id, name, number, prize, bonus, type, which differs from the JSON key
    /// order; the explicit conversion follows this order.
    /// </summary>
    public ShopItem(string id, string name, int number, int prize, int bonus, int type) {
        this.id = id;
        this.name = name;
        this.number = number;
        this.prize = prize;                
        this.bonus = bonus;
        this.type = type;
    }

    public static implicit operator JSON(ShopItem value)
    {
        return new JSON
        {
            ["ID"] = value.id,
            ["Type"] = value.type,
            ["Name"] = value.name,
            ["Number"] = value.number,
            ["Prize"] = value.prize,
            ["Bonus"] = value.bonus
        };
    }

    public static explicit operator ShopItem(JSON value)
    {
        return new ShopItem(value.ToString("ID"), value.ToString("Name"), value.ToInt("Number"),
            value.ToInt("Prize"), value.ToInt("Bonus"), value.ToInt("Type"));
    }

    /// <summary>
    /// Converts each JSON object in order, so the result matches the input array index for index.
    /// </summary>
    public static ShopItem[] Array(JSON[] array)
    {
        List<ShopItem> items = new List<ShopItem>();
        for (int i = 0; i < array.Length; i++)
        {
            items.Add((ShopItem)array[i]);
        }
        return items.ToArray();
    }

}
