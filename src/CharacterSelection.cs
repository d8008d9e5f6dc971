/*
 * Drives the clickable buttons of a selection menu: each object carrying it lights its own sprite
 * while hovered, and on click acts by its GameObject name, loading a scene or showing a
 * character's sprite.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
public class CharacterSelection : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    
    void OnMouseOver() {
        GetComponent<SpriteRenderer>().enabled = true;
    }
    
    void OnMouseExit() {
        GetComponent<SpriteRenderer>().enabled = false; // Hide the highlight when mouse exit
    }
    
    void OnMouseDown() {
        // Objects with any other name do nothing on click.
        if (this.name == "StartButton") {
            // Integer Range excludes 100, so 51 of the 100 values (49 to 99) load Pirate and 49
            // load Ocean.
            if(UnityEngine.Random.Range(0, 100) >= 49){
                SceneManager.LoadScene("Pirate");
            }
            else{
                SceneManager.LoadScene("Ocean");
            }
        }
        if (this.name == "BackButton") {
             SceneManager.LoadScene("MainMenu");
        }
        if (this.name == "CharacterOne_Selected") {
            GameObject charOne = GameObject.Find("CharacterOne");
            charOne.GetComponent<SpriteRenderer>().enabled = true;
        }
        
        if (this.name == "CharacterTwo_Selected") {
            GameObject charTwo = GameObject.Find("CharacterTwo");
            charTwo.GetComponent<SpriteRenderer>().enabled = true;
        }
    }
}
