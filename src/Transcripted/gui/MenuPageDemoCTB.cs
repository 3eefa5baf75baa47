/*
 * Declares a MenuPage subclass whose constructor adds nothing of its own.
 */
using Transcripted.config;
using UnityEngine;
using Transcripted;

namespace Transcripted.gui
{
    class MenuPageDemoCTB : MenuPage
    {

        public MenuPageDemoCTB()
        {
        }
    }
}
