/*
 * Holds colours set in the inspector for each product plus a few UI states. It exposes them
 * through a static Instance, so other code can look up a tint without holding a reference.
 */
using UnityEngine;

public class ProductColor : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it is null until then; the last instance to wake replaces any earlier
    /// one.
    /// </summary>
    public static ProductColor Instance;
    /// <summary>
    /// Headers group the product colours in the inspector by their initial letter.
    /// </summary>
    [Header("A")]
    public Color APPLE_COLOR;
    [Header("B")]
    public Color BANANA_COLOR;
    public Color BROWNIE_COLOR;
    public Color BREAD_COLOR;
    public Color BAKED_POTATO_WRAP_COLOR;
    public Color BAGEL_COLOR;
    public Color BANNANA_ROLL_COLOR;
    public Color BAKED_POTATO_COLOR;
    public Color BUTTER_COLOR;


    [Header("C")]
    public Color CORN_COLOR;
    public Color CACAO_COLOR;
    public Color COTTON_COLOR;
    public Color COTTON_FABRIC_COLOR;
    public Color CHEESE_CAKE_COLOR;
    public Color COOKIE_COLOR;
    public Color CHOCKLATE_COOKIE_COLOR;
    public Color CHEESE_BURGER_COLOR;
    public Color CREAM_COLOR;
    public Color CHEESE_COLOR;

    [Header("D")]
    public Color DRESS_COLOR;
    public Color DONUT_COLOR;

    [Header("E")]
    public Color EGGS_COLOR;

    [Header("F")]
    public Color FROZEN_YOGURT_COLOR;
    public Color FRIES_COLOR;

    [Header("H")]
    public Color HAT_COLOR;

    [Header("I")]
    public Color ICECREAM_COLOR;

    [Header("M")]
    public Color MILK_COLOR;
    public Color MAFFIN_COLOR;

    [Header("N")]
    public Color NACHOS_COLOR;

    [Header("P")]
    public Color POTATO_COLOR;
    public Color PASTERY_COLOR;
    /// <summary>
    /// APPLE_PIE_COLOR sits under the P header rather than A.
    /// </summary>
    public Color APPLE_PIE_COLOR;
    public Color PEPSIDE_COLOR;
    public Color POPCORN_COLOR;
    public Color PINEPLE_JUICE_COLOR;
    public Color PIZZA_COLOR;

    [Header("S")]
    public Color STRWABERRY_COLOR;
    public Color SILK_COLOR;
    public Color SHIRT_COLOR;
    public Color SUIT_COLOR;
    public Color SILK_FABRIC_COLOR;
    public Color STRAWBERRY_JAM_COLOR;
    public Color SANDWICH_COLOR;
    public Color STRAWBERY_MILK_SHAKE_COLOR;
    public Color STRABERRY_YOGURT_COLOR;


    [Header("T")]
    public Color TOMATO_COLOR;

    [Header("W")]
    public Color WHEET_COLOR;

    [Header("Y")]
    public Color YOGURT_COLOR;

    /// <summary>
    /// Non-product colours for disabled headers and icons and for the normal state.
    /// </summary>
    [Header("OTHER")]
    public Color DISABLE_HEADER_COLOR;
    public Color DISABLE_ICON_COLOR;
    public Color NORMAL_COLOR;

    /// <summary>
    /// ToolColor sits under a second header also labelled Y.
    /// </summary>
    [Header("Y")]
    public Color ToolColor;

    /// <summary>
    /// Further product colours grouped under their own header rather than by letter.
    /// </summary>
    [Header("Sam_new")]
    public Color CARROT_COLOR;
    public Color PEANUT_BUTTER_COLOR;
    public Color FISH_COLOR;
    public Color CHOCOLATE_COLOR;
    public Color CHOCOLATE_CAKE_COLOR;
    public Color BREAD_SLICES_COLOR;
    public Color COKE_COLOR;
    public Color ORANGE_JUICE_COLOR;
    public Color PINEAPPLE_COLOR;
    
    void Awake()
    {
        Instance = this;
    }
}
