/*
 * Holds one line of dialog: the string to type, the delay between characters, an avatar sprite and
 * display options, all set by the constructor and exposed as read-write properties.
 * ShowProgressiveText reads an array of these in order. It picks the avatar side from AlignRight,
 * mirrors the avatar from FlipImage, shakes the text when Shake is non-zero, and applies FontSize
 * before typing Str one character at a time.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.AI;

using InControl;


/// <summary>
///   <para>ProgressiveText.cs holds one line of dialog (text, avatar, speed and display options)
/// shown progressively by ShowProgressiveText.</para>
/// </summary>
public class ProgressiveText
    {
        string str;
        float writeSpeed;
        float pauseAtTheEnd;
        Sprite spriteAvatar;
        /// <summary>
        /// Zero means no shake; any other value turns shaking on and is used as the amplitude.
        /// </summary>
        float shake;
        bool alignRight;
        int fontSize;
        bool flipImage;

        /// <summary>
        /// Only the first four arguments are required; omitted ones give a left-aligned, unshaken,
        /// unflipped line at font size 24.
        /// </summary>
        public ProgressiveText(Sprite _spriteAvatar, string _str, float _writeSpeed, float _pauseAtTheEnd, bool _alignRight = false, float _shake = 0.0f, int _fontSize = 24, bool _flipImage = false)
        {
            str = _str;
            writeSpeed = _writeSpeed;
            pauseAtTheEnd = _pauseAtTheEnd;
            spriteAvatar = _spriteAvatar;
            shake = _shake;
            alignRight = _alignRight;
            fontSize = _fontSize;
            flipImage = _flipImage;
        }

        public string Str
        {
            get { return str;}
            set { str = value; }
        }
    
        public float WriteSpeed
        {
            get { return writeSpeed;}
            set { writeSpeed = value; }
        }

        public float PauseAtTheEnd
        {
            get { return pauseAtTheEnd; }
            set { pauseAtTheEnd = value; }
        }

        public Sprite SpriteAvatar
        {
            get { return spriteAvatar; }
            set { spriteAvatar = value; }
        }

        public float Shake
        {
            get { return shake; }
            set { shake = value; }
        }

        public bool AlignRight
        {
            get { return alignRight; }
            set { alignRight = value; }
        }

        public int FontSize
        {
            get { return fontSize; }
            set { fontSize = value; }
        }

        public bool FlipImage
        {
            get { return flipImage; }
            set { flipImage = value; }
        }
    }
