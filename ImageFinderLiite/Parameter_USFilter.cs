namespace ImageFinderLiite
{
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Globalization;
    using System.Resources;

    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0"), DebuggerNonUserCode]
    internal class Parameter_USFilter
    {
        private static CultureInfo resourceCulture;
        private static ResourceManager resourceMan;

        internal Parameter_USFilter()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static System.CodeDom.MemberAttributes button1_DefaultModifiers
        {
            get
            {
                object obj2 = ResourceManager.GetObject("button1.DefaultModifiers", resourceCulture);
                return (System.CodeDom.MemberAttributes) obj2;
            }
        }

        internal static bool button1_Locked
        {
            get
            {
                object obj2 = ResourceManager.GetObject("button1.Locked", resourceCulture);
                return (bool) obj2;
            }
        }

        internal static System.CodeDom.MemberAttributes button1_Modifiers
        {
            get
            {
                object obj2 = ResourceManager.GetObject("button1.Modifiers", resourceCulture);
                return (System.CodeDom.MemberAttributes) obj2;
            }
        }

        internal static System.CodeDom.MemberAttributes button2_DefaultModifiers
        {
            get
            {
                object obj2 = ResourceManager.GetObject("button2.DefaultModifiers", resourceCulture);
                return (System.CodeDom.MemberAttributes) obj2;
            }
        }

        internal static bool button2_Locked
        {
            get
            {
                object obj2 = ResourceManager.GetObject("button2.Locked", resourceCulture);
                return (bool) obj2;
            }
        }

        internal static System.CodeDom.MemberAttributes button2_Modifiers
        {
            get
            {
                object obj2 = ResourceManager.GetObject("button2.Modifiers", resourceCulture);
                return (System.CodeDom.MemberAttributes) obj2;
            }
        }

        internal static System.CodeDom.MemberAttributes label1_DefaultModifiers
        {
            get
            {
                object obj2 = ResourceManager.GetObject("label1.DefaultModifiers", resourceCulture);
                return (System.CodeDom.MemberAttributes) obj2;
            }
        }

        internal static bool label1_Locked
        {
            get
            {
                object obj2 = ResourceManager.GetObject("label1.Locked", resourceCulture);
                return (bool) obj2;
            }
        }

        internal static System.CodeDom.MemberAttributes label1_Modifiers
        {
            get
            {
                object obj2 = ResourceManager.GetObject("label1.Modifiers", resourceCulture);
                return (System.CodeDom.MemberAttributes) obj2;
            }
        }

        internal static System.CodeDom.MemberAttributes label10_DefaultModifiers
        {
            get
            {
                object obj2 = ResourceManager.GetObject("label10.DefaultModifiers", resourceCulture);
                return (System.CodeDom.MemberAttributes) obj2;
            }
        }

        internal static bool label10_Locked
        {
            get
            {
                object obj2 = ResourceManager.GetObject("label10.Locked", resourceCulture);
                return (bool) obj2;
            }
        }

        internal static System.CodeDom.MemberAttributes label10_Modifiers
        {
            get
            {
                object obj2 = ResourceManager.GetObject("label10.Modifiers", resourceCulture);
                return (System.CodeDom.MemberAttributes) obj2;
            }
        }

        internal static System.CodeDom.MemberAttributes label11_DefaultModifiers
        {
            get
            {
                object obj2 = ResourceManager.GetObject("label11.DefaultModifiers", resourceCulture);
                return (System.CodeDom.MemberAttributes) obj2;
            }
        }

        internal static bool label11_Locked
        {
            get
            {
                object obj2 = ResourceManager.GetObject("label11.Locked", resourceCulture);
                return (bool) obj2;
            }
        }

        internal static System.CodeDom.MemberAttributes label11_Modifiers
        {
            get
            {
                object obj2 = ResourceManager.GetObject("label11.Modifiers", resourceCulture);
                return (System.CodeDom.MemberAttributes) obj2;
            }
        }

        internal static System.CodeDom.MemberAttributes label12_DefaultModifiers
        {
            get
            {
                object obj2 = ResourceManager.GetObject("label12.DefaultModifiers", resourceCulture);
                return (System.CodeDom.MemberAttributes) obj2;
            }
        }

        internal static bool label12_Locked
        {
            get
            {
                object obj2 = ResourceManager.GetObject("label12.Locked", resourceCulture);
                return (bool) obj2;
            }
        }

        internal static System.CodeDom.MemberAttributes label12_Modifiers
        {
            get
            {
                object obj2 = ResourceManager.GetObject("label12.Modifiers", resourceCulture);
                return (System.CodeDom.MemberAttributes) obj2;
            }
        }

        internal static System.CodeDom.MemberAttributes label13_DefaultModifiers
        {
            get
            {
                object obj2 = ResourceManager.GetObject("label13.DefaultModifiers", resourceCulture);
                return (System.CodeDom.MemberAttributes) obj2;
            }
        }

        internal static bool label13_Locked
        {
            get
            {
                object obj2 = ResourceManager.GetObject("label13.Locked", resourceCulture);
                return (bool) obj2;
            }
        }

        internal static System.CodeDom.MemberAttributes label13_Modifiers
        {
            get
            {
                object obj2 = ResourceManager.GetObject("label13.Modifiers", resourceCulture);
                return (System.CodeDom.MemberAttributes) obj2;
            }
        }

        internal static System.CodeDom.MemberAttributes label14_DefaultModifiers
        {
            get
            {
                object obj2 = ResourceManager.GetObject("label14.DefaultModifiers", resourceCulture);
                return (System.CodeDom.MemberAttributes) obj2;
            }
        }

        internal static bool label14_Locked
        {
            get
            {
                object obj2 = ResourceManager.GetObject("label14.Locked", resourceCulture);
                return (bool) obj2;
            }
        }

        internal static System.CodeDom.MemberAttributes label14_Modifiers
        {
            get
            {
                object obj2 = ResourceManager.GetObject("label14.Modifiers", resourceCulture);
                return (System.CodeDom.MemberAttributes) obj2;
            }
        }

        internal static System.CodeDom.MemberAttributes label2_DefaultModifiers
        {
            get
            {
                object obj2 = ResourceManager.GetObject("label2.DefaultModifiers", resourceCulture);
                return (System.CodeDom.MemberAttributes) obj2;
            }
        }

        internal static bool label2_Locked
        {
            get
            {
                object obj2 = ResourceManager.GetObject("label2.Locked", resourceCulture);
                return (bool) obj2;
            }
        }

        internal static System.CodeDom.MemberAttributes label2_Modifiers
        {
            get
            {
                object obj2 = ResourceManager.GetObject("label2.Modifiers", resourceCulture);
                return (System.CodeDom.MemberAttributes) obj2;
            }
        }

        internal static System.CodeDom.MemberAttributes label3_DefaultModifiers
        {
            get
            {
                object obj2 = ResourceManager.GetObject("label3.DefaultModifiers", resourceCulture);
                return (System.CodeDom.MemberAttributes) obj2;
            }
        }

        internal static bool label3_Locked
        {
            get
            {
                object obj2 = ResourceManager.GetObject("label3.Locked", resourceCulture);
                return (bool) obj2;
            }
        }

        internal static System.CodeDom.MemberAttributes label3_Modifiers
        {
            get
            {
                object obj2 = ResourceManager.GetObject("label3.Modifiers", resourceCulture);
                return (System.CodeDom.MemberAttributes) obj2;
            }
        }

        internal static System.CodeDom.MemberAttributes label4_DefaultModifiers
        {
            get
            {
                object obj2 = ResourceManager.GetObject("label4.DefaultModifiers", resourceCulture);
                return (System.CodeDom.MemberAttributes) obj2;
            }
        }

        internal static bool label4_Locked
        {
            get
            {
                object obj2 = ResourceManager.GetObject("label4.Locked", resourceCulture);
                return (bool) obj2;
            }
        }

        internal static System.CodeDom.MemberAttributes label4_Modifiers
        {
            get
            {
                object obj2 = ResourceManager.GetObject("label4.Modifiers", resourceCulture);
                return (System.CodeDom.MemberAttributes) obj2;
            }
        }

        internal static System.CodeDom.MemberAttributes label6_DefaultModifiers
        {
            get
            {
                object obj2 = ResourceManager.GetObject("label6.DefaultModifiers", resourceCulture);
                return (System.CodeDom.MemberAttributes) obj2;
            }
        }

        internal static bool label6_Locked
        {
            get
            {
                object obj2 = ResourceManager.GetObject("label6.Locked", resourceCulture);
                return (bool) obj2;
            }
        }

        internal static System.CodeDom.MemberAttributes label6_Modifiers
        {
            get
            {
                object obj2 = ResourceManager.GetObject("label6.Modifiers", resourceCulture);
                return (System.CodeDom.MemberAttributes) obj2;
            }
        }

        internal static System.CodeDom.MemberAttributes label7_DefaultModifiers
        {
            get
            {
                object obj2 = ResourceManager.GetObject("label7.DefaultModifiers", resourceCulture);
                return (System.CodeDom.MemberAttributes) obj2;
            }
        }

        internal static bool label7_Locked
        {
            get
            {
                object obj2 = ResourceManager.GetObject("label7.Locked", resourceCulture);
                return (bool) obj2;
            }
        }

        internal static System.CodeDom.MemberAttributes label7_Modifiers
        {
            get
            {
                object obj2 = ResourceManager.GetObject("label7.Modifiers", resourceCulture);
                return (System.CodeDom.MemberAttributes) obj2;
            }
        }

        internal static System.CodeDom.MemberAttributes label8_DefaultModifiers
        {
            get
            {
                object obj2 = ResourceManager.GetObject("label8.DefaultModifiers", resourceCulture);
                return (System.CodeDom.MemberAttributes) obj2;
            }
        }

        internal static bool label8_Locked
        {
            get
            {
                object obj2 = ResourceManager.GetObject("label8.Locked", resourceCulture);
                return (bool) obj2;
            }
        }

        internal static System.CodeDom.MemberAttributes label8_Modifiers
        {
            get
            {
                object obj2 = ResourceManager.GetObject("label8.Modifiers", resourceCulture);
                return (System.CodeDom.MemberAttributes) obj2;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    ResourceManager manager = new ResourceManager("ImageFinderLiite.Parameter_USFilter", typeof(Parameter_USFilter).Assembly);
                    resourceMan = manager;
                }
                return resourceMan;
            }
        }

        internal static System.CodeDom.MemberAttributes textBox1_DefaultModifiers
        {
            get
            {
                object obj2 = ResourceManager.GetObject("textBox1.DefaultModifiers", resourceCulture);
                return (System.CodeDom.MemberAttributes) obj2;
            }
        }

        internal static bool textBox1_Locked
        {
            get
            {
                object obj2 = ResourceManager.GetObject("textBox1.Locked", resourceCulture);
                return (bool) obj2;
            }
        }

        internal static System.CodeDom.MemberAttributes textBox1_Modifiers
        {
            get
            {
                object obj2 = ResourceManager.GetObject("textBox1.Modifiers", resourceCulture);
                return (System.CodeDom.MemberAttributes) obj2;
            }
        }

        internal static System.CodeDom.MemberAttributes textBox2_DefaultModifiers
        {
            get
            {
                object obj2 = ResourceManager.GetObject("textBox2.DefaultModifiers", resourceCulture);
                return (System.CodeDom.MemberAttributes) obj2;
            }
        }

        internal static bool textBox2_Locked
        {
            get
            {
                object obj2 = ResourceManager.GetObject("textBox2.Locked", resourceCulture);
                return (bool) obj2;
            }
        }

        internal static System.CodeDom.MemberAttributes textBox2_Modifiers
        {
            get
            {
                object obj2 = ResourceManager.GetObject("textBox2.Modifiers", resourceCulture);
                return (System.CodeDom.MemberAttributes) obj2;
            }
        }

        internal static System.CodeDom.MemberAttributes textBox4_DefaultModifiers
        {
            get
            {
                object obj2 = ResourceManager.GetObject("textBox4.DefaultModifiers", resourceCulture);
                return (System.CodeDom.MemberAttributes) obj2;
            }
        }

        internal static bool textBox4_Locked
        {
            get
            {
                object obj2 = ResourceManager.GetObject("textBox4.Locked", resourceCulture);
                return (bool) obj2;
            }
        }

        internal static System.CodeDom.MemberAttributes textBox4_Modifiers
        {
            get
            {
                object obj2 = ResourceManager.GetObject("textBox4.Modifiers", resourceCulture);
                return (System.CodeDom.MemberAttributes) obj2;
            }
        }

        internal static System.CodeDom.MemberAttributes textBox5_DefaultModifiers
        {
            get
            {
                object obj2 = ResourceManager.GetObject("textBox5.DefaultModifiers", resourceCulture);
                return (System.CodeDom.MemberAttributes) obj2;
            }
        }

        internal static bool textBox5_Locked
        {
            get
            {
                object obj2 = ResourceManager.GetObject("textBox5.Locked", resourceCulture);
                return (bool) obj2;
            }
        }

        internal static System.CodeDom.MemberAttributes textBox5_Modifiers
        {
            get
            {
                object obj2 = ResourceManager.GetObject("textBox5.Modifiers", resourceCulture);
                return (System.CodeDom.MemberAttributes) obj2;
            }
        }

        internal static System.CodeDom.MemberAttributes textBox6_DefaultModifiers
        {
            get
            {
                object obj2 = ResourceManager.GetObject("textBox6.DefaultModifiers", resourceCulture);
                return (System.CodeDom.MemberAttributes) obj2;
            }
        }

        internal static bool textBox6_Locked
        {
            get
            {
                object obj2 = ResourceManager.GetObject("textBox6.Locked", resourceCulture);
                return (bool) obj2;
            }
        }

        internal static System.CodeDom.MemberAttributes textBox6_Modifiers
        {
            get
            {
                object obj2 = ResourceManager.GetObject("textBox6.Modifiers", resourceCulture);
                return (System.CodeDom.MemberAttributes) obj2;
            }
        }

        internal static System.CodeDom.MemberAttributes textBox7_DefaultModifiers
        {
            get
            {
                object obj2 = ResourceManager.GetObject("textBox7.DefaultModifiers", resourceCulture);
                return (System.CodeDom.MemberAttributes) obj2;
            }
        }

        internal static bool textBox7_Locked
        {
            get
            {
                object obj2 = ResourceManager.GetObject("textBox7.Locked", resourceCulture);
                return (bool) obj2;
            }
        }

        internal static System.CodeDom.MemberAttributes textBox7_Modifiers
        {
            get
            {
                object obj2 = ResourceManager.GetObject("textBox7.Modifiers", resourceCulture);
                return (System.CodeDom.MemberAttributes) obj2;
            }
        }
    }
}
