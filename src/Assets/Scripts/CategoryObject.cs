/*
 * An asset, creatable from the Create menu, holding one category's name, flags, image, colour and
 * question list.
 */
using System.Collections.Generic;
using UnityEngine;


[CreateAssetMenu(fileName = "Category")]
public class CategoryObject : ScriptableObject
{
    public string categoryName;
    
    [Header("Information")]
    public bool CategoryCompleted;
    public bool isSpecial;
    public Sprite categoryImage;
    public Color categoryColor;
    public List<Question> questions = new List<Question>();
    
}
