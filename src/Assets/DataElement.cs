/*
 * Holds one entry from the data's lines array: its texts, source, category, author and an integer
 * date, all set once through the constructor and kept as public fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class DataElement
{
    public string title;
    public string description;
    public string src;
    public string category;
    public string author;
    public int date;
    public DataElement(string title,
                    string description,
                    string src,
                    string category,
                    string author,
                    int date){
        this.title = title; this.description = description; this.src = src;
        this.category = category; this.author = author; this.date = date;
    }
}
