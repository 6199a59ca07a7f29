/*
 * Makes colours blink between two values on sprites, images, texts and materials. Each blink is a
 * ColorBlinkHandle subclass that knows how to apply a colour. Its timing runs in a coroutine
 * hosted on one shared ColorBlinker component, which get() finds or creates on demand. The static
 * blink() overloads build a handle and start it, and the caller keeps the handle to stop it later.
 * Stops requested through killBlink are queued and carried out in the component's Update, and
 * ColorBlinkHandle_many drives a group of handles in step from one coroutine.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/** 
    - For coroutine reasons (can't access ColorBlinker.get()._blink(_obj) in ColorBlinkHandle constructor and get in return a WeakReference to itself... :/
 */
public class ColorBlinker : MonoBehaviour
{
    /// <summary>
    /// Base of every blink: holds the colours and timing, computes the colour for the elapsed time
    /// and leaves applying it to set().
    /// </summary>
    public abstract class ColorBlinkHandle
    {
        /// <summary>
        /// Created in the constructor and anew by each startBlink, which hands it to the shared
        /// component to run.
        /// </summary>
        public System.Collections.IEnumerator m_blinker;

        public Color mc_colorStart;
        public Color mc_colorEnd;

        public float mf_elapsed;

        public float mf_duration; // -1 = 'infinite'
        /// <summary>
        /// Length of one full cycle, from the start colour to the end colour and back.
        /// </summary>
        public float mf_blinkDuration;

        /// <summary>
        /// True while the coroutine runs; startBlink checks it so the coroutine is not started
        /// twice.
        /// </summary>
        public bool mb_running;

        public abstract void set(Color _c);

        ///////////////////////////////////////////////////////
        // METHODS:

        public ColorBlinkHandle(Color _c_colorStart, Color _c_colorEnd, float _f_blinkDuration = 1f, float _f_duration = -1f, float _f_elapsed = 0f)
        {
            mf_duration = _f_duration;
            mc_colorStart = _c_colorStart;
            mc_colorEnd = _c_colorEnd;
            mf_elapsed = _f_elapsed;
            mf_blinkDuration = _f_blinkDuration;
            // An iterator method's body does not run until the coroutine first steps it, so the
            // weak reference's target is read only after startBlink.
            m_blinker = ColorBlinker.get()._blink(new System.WeakReference(this));
        }

        /// <summary>
        /// If the handle is collected while still running, this queues a stop on the existing
        /// component without creating a new one.
        /// </summary>
        ~ColorBlinkHandle()
        {
            this.killBlink();
        }

        /// <summary>
        /// Only queues the stop, which ColorBlinker.Update carries out later; does nothing if the
        /// handle is not running or no component exists.
        /// </summary>
        public void killBlink()
        {
            if (this.mb_running)
            {
                ColorBlinker cb = ColorBlinker.get(false);
                if (cb)
                {
                    cb.stopBlink(this);
                }
            }
        }

        /// <summary>
        /// Maps elapsed time to a back-and-forth blend. The parity of the half-cycle count picks
        /// the direction, and the remainder, eased by the smootherstep polynomial 6t^5-15t^4+10t^3,
        /// is the blend toward the end colour. For example, blinkDuration 1 and elapsed 0.6 give
        /// 1.2 half-cycles, so i = 1 (odd), t = 1 - 0.2 = 0.8, eased to about 0.942.
        /// </summary>
        public Color getColor()
        {
            Color ret;

            float fAnimator = mf_elapsed / (mf_blinkDuration / 2f);
            int i = (int)fAnimator;
            fAnimator -= i;

            if (i % 2 == 1)
                fAnimator = 1 - fAnimator;

            fAnimator = fAnimator * fAnimator * fAnimator * (fAnimator * (6f * fAnimator - 15f) + 10f);

            // LERP!
            ret = Color.Lerp(this.mc_colorStart, this.mc_colorEnd, fAnimator);

            return ret;
        }

        /// <summary>
        /// Called once per frame by the coroutine: advances the clock and applies the new colour.
        /// </summary>
        public virtual void update()
        {
            // Update me!
            mf_elapsed += Time.deltaTime;

            // Update my color
            this.set(this.getColor());
        }

        /// <summary>
        /// Starts the stored coroutine on the shared component, creating the component if needed,
        /// but only when the blink is not already running.
        /// </summary>
        public virtual ColorBlinkHandle startBlink()
        {
            if (!this.mb_running)
            {
                ColorBlinker cb = ColorBlinker.get();
                this.m_blinker = cb._blink(new System.WeakReference(this));
                cb.StartCoroutine(this.m_blinker);
            }
            this.mb_running = true;
            return this;
        }

        /// <summary>
        /// Stops the coroutine if the component still exists, then rewinds to elapsed 0, which puts
        /// the target back on the start colour.
        /// </summary>
        public virtual ColorBlinkHandle stopBlink()
        {
            ColorBlinker cb = ColorBlinker.get(false);

            if (cb)
            {
                cb.StopCoroutine(this.m_blinker);
            }

            this.mf_elapsed = 0;
            this.set(this.getColor());
            this.mb_running = false;
            return this;
        }
    }

    /// <summary>
    /// Groups handles under one coroutine. Only the group is started, and each frame it copies its
    /// own elapsed time into every child before updating it, so all children stay in phase.
    /// </summary>
    public class ColorBlinkHandle_many : ColorBlinkHandle
    {
        List<ColorBlinkHandle> ml_handles;

        private bool mb_;
        private bool mb_started = false;

        ///////////////////////////////////////////////////////
        // METHODS:

        public ColorBlinkHandle_many() : base(Color.black, Color.black)
        {
            this.ml_handles = new List<ColorBlinkHandle>();
        }

        public ColorBlinkHandle_many(Color _c_colorStart, Color _c_colorEnd, float _f_blinkDuration = 1f, float _f_duration = -1f, float _f_elapsed = 0f)
            : base(_c_colorStart, _c_colorEnd, _f_blinkDuration, _f_duration, _f_elapsed)
        {
            this.ml_handles = new List<ColorBlinkHandle>();
        }

        /// <summary>
        /// Children get the group's time before it advances, and each child then adds the same
        /// deltaTime, so after this call every child and the group hold the same elapsed value.
        /// </summary>
        public override void update()
        {
            foreach (ColorBlinkHandle f in ml_handles)
            {
                f.mf_elapsed = this.mf_elapsed;
                f.update();
            }
            base.update();
        }

        /// <summary>
        /// The group has no target of its own; colours are applied only through its children.
        /// </summary>
        public override void set(Color _c)
        {
        }

        /// <summary>
        /// Stops the group and puts every child back on its start colour.
        /// </summary>
        public override ColorBlinkHandle stopBlink()
        {
            foreach (ColorBlinkHandle f in ml_handles)
            {
                f.stopBlink();
            }
            return base.stopBlink();
        }

        public void blinkThis(Image _image)
        {
            if (!this.isBlinkingThis(_image))
            {
                // The new child copies the group's colours, durations and current elapsed time, so
                // it joins in phase; an image already in the group is not added twice.
                this.addHandle(new ColorBlinkHandle_image(this.mc_colorStart, this.mc_colorEnd, _image, this.mf_blinkDuration,
                                                                    this.mf_duration, this.mf_elapsed));
            }
        }

        public void blinkThis(SpriteRenderer _renderer)
        {
            if (!this.isBlinkingThis(_renderer))
            {
                this.addHandle(new ColorBlinkHandle_sprite(this.mc_colorStart, this.mc_colorEnd, _renderer, this.mf_blinkDuration,
                                                                    this.mf_duration, this.mf_elapsed));
            }
        }

        public void unBlinkThis(SpriteRenderer _renderer)
        {
            for (int i = 0; i < ml_handles.Count; ++i)
            {
                if (ml_handles[i] is ColorBlinkHandle_sprite
                        && (ml_handles[i] as ColorBlinkHandle_sprite).m_renderer == _renderer)
                {
                    this.removeHandle(ml_handles[i]);
                    // Steps back so the element that the removal shifted into this index is
                    // checked too.
                    --i;
                }
            }
        }

        public bool isBlinkingThis(Image _image)
        {
            for (int i = 0; i < ml_handles.Count; ++i)
            {
                if (ml_handles[i] is ColorBlinkHandle_image
                        && (ml_handles[i] as ColorBlinkHandle_image).m_image == _image)
                {
                    return true;
                }
            }
            return false;
        }

        public bool isBlinkingThis(SpriteRenderer _renderer)
        {
            for (int i = 0; i < ml_handles.Count; ++i)
            {
                if (ml_handles[i] is ColorBlinkHandle_sprite
                        && (ml_handles[i] as ColorBlinkHandle_sprite).m_renderer == _renderer)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Children added here are not started on their own; the group's update drives them.
        /// </summary>
        public void addHandle(ColorBlinkHandle _handle)
        {
            this.ml_handles.Add(_handle);
        }

        public void removeHandle(ColorBlinkHandle _handle)
        {
            this.ml_handles.Remove(_handle);
        }
    }

    public class ColorBlinkHandle_image : ColorBlinkHandle
    {
        public Image m_image;

        ///////////////////////////////////////////////////////
        // METHODS:

        public ColorBlinkHandle_image(Color _c_colorStart, Color _c_colorEnd, Image _image, float _f_blinkDuration = 1f, float _f_duration = -1f, float _f_elapsed = 0f)
            : base(_c_colorStart, _c_colorEnd, _f_blinkDuration, _f_duration, _f_elapsed)
        {
            this.m_image = _image;
        }

        public override void set(Color _c)
        {
            // Skips the assignment once the Image has been destroyed, since a destroyed Unity
            // object compares as false.
            if (this.m_image)
            {
                this.m_image.color = _c;
            }
        }
    }

    public class ColorBlinkHandle_sprite : ColorBlinkHandle
    {
        public SpriteRenderer m_renderer;

        ///////////////////////////////////////////////////////
        // METHODS:

        public ColorBlinkHandle_sprite(Color _c_colorStart, Color _c_colorEnd, SpriteRenderer _renderer,
                                            float _f_blinkDuration = 1f, float _f_duration = -1f, float _f_elapsed = 0f)
            : base(_c_colorStart, _c_colorEnd, _f_blinkDuration, _f_duration, _f_elapsed)
        {
            this.m_renderer = _renderer;
        }

        public override void set(Color _c)
        {
            if (this.m_renderer)
            {
                this.m_renderer.color = _c;
            }
        }
    }

    public class ColorBlinkHandle_text : ColorBlinkHandle
    {
        public Text m_text;

        ///////////////////////////////////////////////////////
        // METHODS:

        public ColorBlinkHandle_text(Color _c_colorStart, Color _c_colorEnd, Text _text,
                                            float _f_blinkDuration = 1f, float _f_duration = -1f, float _f_elapsed = 0f)
            : base(_c_colorStart, _c_colorEnd, _f_blinkDuration, _f_duration, _f_elapsed)
        {
            this.m_text = _text;
        }

        public override void set(Color _c)
        {
            if (this.m_text)
            {
                this.m_text.color = _c;
            }
        }
    }

    public class ColorBlinkHandle_mat : ColorBlinkHandle
    {
        public Material m_mat;

        ///////////////////////////////////////////////////////
        // METHODS:

        public ColorBlinkHandle_mat(Color _c_colorStart, Color _c_colorEnd, Material _mat,
                                        float _f_blinkDuration = 1f, float _f_duration = -1f, float _f_elapsed = 0f)
            : base(_c_colorStart, _c_colorEnd, _f_blinkDuration, _f_duration, _f_elapsed)
        {
            this.m_mat = _mat;
        }
        public override void set(Color _c)
        {
            if (this.m_mat)
            {
                this.m_mat.color = _c;
            }
        }
    }

    /// <summary>
    /// Cached shared component that hosts every blink coroutine.
    /// </summary>
    static ColorBlinker singleton;

    ///////////////////////////////////////////////////////
    // METHODS:

    public static ColorBlinker get(bool _b_find = true)
    {
        if (!singleton)
        {
            if (_b_find)
            {
                singleton = GameObject.FindObjectOfType<ColorBlinker>();
            }
        }
        if (!singleton)
        {
            if (_b_find)
            {
                Camera c = FindObjectOfType<Camera>();
                singleton = c.gameObject.AddComponent<ColorBlinker>();

            }
        }

        return singleton;
    }

    public static ColorBlinkHandle blink(SpriteRenderer _renderer, Color _c_colorStart, Color _c_colorEnd,
                                             float _f_blinkDuration = 1, float _f_duration = -1)
    {
        ColorBlinkHandle_sprite handle = new ColorBlinkHandle_sprite(_c_colorStart, _c_colorEnd,
                                          _renderer, _f_blinkDuration, _f_duration, 0f);
        handle.startBlink();
        return handle;
    }

    public static ColorBlinkHandle blink(Image _img, Color _c_colorStart, Color _c_colorEnd,
                                          float _f_blinkDuration = 1, float _f_duration = -1)
    {
        ColorBlinkHandle_image handle = new ColorBlinkHandle_image(_c_colorStart, _c_colorEnd,
                                          _img, _f_blinkDuration, _f_duration, 0f);
        handle.startBlink();
        return handle;
    }

    public static ColorBlinkHandle blink(Text _txt, Color _c_colorStart, Color _c_colorEnd,
                                         float _f_blinkDuration = 1, float _f_duration = -1)
    {
        ColorBlinkHandle_text handle = new ColorBlinkHandle_text(_c_colorStart, _c_colorEnd,
                                          _txt, _f_blinkDuration, _f_duration, 0f);
        handle.startBlink();
        return handle;
    }

    public static ColorBlinkHandle blink(Material _mat, Color _c_colorStart, Color _c_colorEnd,
                                          float _f_blinkDuration = 1, float _f_duration = -1)
    {
        ColorBlinkHandle_mat handle = new ColorBlinkHandle_mat(_c_colorStart, _c_colorEnd,
                                          _mat, _f_blinkDuration, _f_duration, 0f);
        handle.startBlink();
        return handle;
    }

    /// <summary>
    /// Blinks the material of each object's MeshRenderer, grouped under one ColorBlinkHandle_many
    /// so a single coroutine drives them all; reading .material gives each renderer its own
    /// material instance.
    /// </summary>
    public static ColorBlinkHandle blink(GameObject[] _meshes, Color _c_colorStart, Color _c_colorEnd,
                                          float _f_blinkDuration = 1, float _f_duration = -1)
    {
        ColorBlinkHandle_many handle = new ColorBlinkHandle_many(_c_colorStart, _c_colorEnd, _f_blinkDuration, _f_duration);

        for (int i = 0; i < _meshes.Length; ++i)
        {
            handle.addHandle(new ColorBlinkHandle_mat(_c_colorStart, _c_colorEnd,
                                          _meshes[i].GetComponent<MeshRenderer>().material, _f_blinkDuration, _f_duration, 0f));
        }

        handle.startBlink();
        return handle;
    }

    /// <summary>
    /// Only records the request, and Update carries it out on the main thread; this matters because
    /// killBlink can be called from a finalizer.
    /// </summary>
    public void stopBlink(ColorBlinkHandle _blink)
    {
        this.ml_blinkToStop.Add(_blink);
    }

    private List<ColorBlinkHandle> ml_blinkToStop = new List<ColorBlinkHandle>();

    /// <summary>
    /// Updates one handle per frame until its elapsed time reaches the duration, or forever when
    /// the duration is -1; the do-while means at least one update always happens. For example, with
    /// duration 2 the loop ends after the first frame at which elapsed is 2 or more.
    /// </summary>
    private System.Collections.IEnumerator _blink(System.WeakReference _weakRef)
    {
        bool infinitely = true;
        float elapsed = 0f;
        float duration = 0f;
        ColorBlinkHandle handle = _weakRef.Target as ColorBlinkHandle;

        do
        {
            handle.mb_running = true;

            // Update my data
            handle.update();

            elapsed = handle.mf_elapsed;
            duration = handle.mf_duration;
            infinitely = handle.mf_duration == -1;

            yield return null;
        } while (infinitely || elapsed < duration);

        handle.mb_running = false;
    }

    /// <summary>
    /// Empties the stop queue from front to back, stopping each handle; null entries are skipped.
    /// </summary>
    void Update()
    {
        if (this.ml_blinkToStop.Count > 0)
        {
            while (this.ml_blinkToStop.Count > 0)
            {
                ColorBlinkHandle handle = this.ml_blinkToStop[0];
                this.ml_blinkToStop.RemoveAt(0);
                if (handle != null)
                {
                    handle.stopBlink();
                }
            }
        }
    }

}
