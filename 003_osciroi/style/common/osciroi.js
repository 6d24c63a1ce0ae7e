// Osciroi ÇÃì˙ãLï\é¶Ç≈ã§í Ç…égÇ§ä÷êî
function oscInit() {
}
function oscInit2() {
}
function oscChangeFontSize(size) {
  document.body.style.fontSize = size + "pt";
}
function oscGetSelectedText() {
  var text = "";
  if (window.getSelection) {
    text = window.getSelection().toString();
  } else if (document.selection) {
    text = document.selection.createRange().text;
  }
  document.getElementById("osc_seltext").innerText = text;
}
function oscChangeContentVisible(visible) {
  var divs = document.getElementsByTagName("div");
  for (var i = 0; i < divs.length; i++) {
    if (divs[i].className == "content") {
      divs[i].style.display = visible ? "" : "none";
    }
  }
}
